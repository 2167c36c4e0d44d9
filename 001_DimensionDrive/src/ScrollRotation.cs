/*
 * Every frame rotates the object by scrollSpeed degrees per second about its local axes.
 */
using UnityEngine;

public class ScrollRotation : MonoBehaviour {

	public Vector3 scrollSpeed = new Vector3(0f,0f,0f);
	
	void Update () {
		transform.Rotate(Time.deltaTime * scrollSpeed.x, Time.deltaTime * scrollSpeed.y, Time.deltaTime * scrollSpeed.z);
	}
}
