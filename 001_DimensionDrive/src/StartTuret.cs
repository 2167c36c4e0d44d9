/*
 * Two public methods that activate the assigned turret object and shot object.
 */
using UnityEngine;

public class StartTuret : MonoBehaviour {

	public GameObject Turet;
	public GameObject Shot;

	public void ShowTurret()
	{
		Turet.SetActive(true);
	}

	public void ShowFire()
	{
		Shot.SetActive(true);
	}
}
