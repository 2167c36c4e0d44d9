/*
 * After time1 seconds shows HUDRight and hides HUDLeft, and after time2 does the reverse, so the
 * larger delay decides which HUD stays shown.
 */
using UnityEngine;

public class FakeHUD : MonoBehaviour {

	public GameObject HUDRight;
	public GameObject HUDLeft;
	public float time1;
	public float time2;

	// Use this for initialization
	void Start () {
		
		Invoke("ActiveRight",time1);
		Invoke("ActiveLeft",time2);
	}
	
	public void ActiveRight()
	{
		HUDRight.SetActive(true);
		HUDLeft.SetActive(false);
	}
	public void ActiveLeft()
	{
		HUDLeft.SetActive(true);
		HUDRight.SetActive(false);
	}

}
