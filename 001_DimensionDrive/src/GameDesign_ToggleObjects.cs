/*
 * Inspector checkboxes work as buttons that flip the active state of four objects. Each flag
 * clears itself once it has been handled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameDesign_ToggleObjects : MonoBehaviour
{
	public GameObject A;
	public bool toggleA;

	public GameObject B;
	public bool toggleB;

	public GameObject C;
	public bool toggleC;

	public GameObject D;
	public bool toggleD;

	public bool toggleAll;

	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		// toggleAll takes over this frame, and any single flags still set are handled on the next
		// frame. Because the flip reads activeInHierarchy, an object under an inactive parent gets
		// set active.
		if (toggleAll)
		{
			A.SetActive(!A.activeInHierarchy);
			B.SetActive(!B.activeInHierarchy);
			C.SetActive(!C.activeInHierarchy);
			D.SetActive(!D.activeInHierarchy);
			toggleAll = false;
		}
		else
		{
			if (toggleA)
			{
				A.SetActive(!A.activeInHierarchy);
				toggleA = false;
			}
			if (toggleB)
			{
				B.SetActive(!B.activeInHierarchy);
				toggleB = false;
			}
			if (toggleC)
			{
				C.SetActive(!C.activeInHierarchy);
				toggleC = false;
			}
			if (toggleD)
			{
				D.SetActive(!D.activeInHierarchy);
				toggleD = false;
			}
		}

	}
	}
