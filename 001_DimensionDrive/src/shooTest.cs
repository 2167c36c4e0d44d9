using UnityEngine;

public class shooTest : MonoBehaviour {
	public Animator shoot;
	public Animator ship;
	public string shootAnimName;
	public string shipAnimName;
	public GameObject ShootObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This fires once per left-button press, on the frame it goes down. Holding the button
		// does not repeat it.
		if (Input.GetMouseButtonDown(0)) {

			ShootObject.SetActive(true);
			shoot.Play(shootAnimName);
			ship.Play(shipAnimName);
		}
	}
}
