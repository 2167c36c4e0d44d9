/*
 * Logs a message whenever another collider enters this object's trigger.
 */
using UnityEngine;

public class VBulletColTest : MonoBehaviour {
	void OnTriggerEnter(Collider other)
    {
        Debug.Log ("OnTriggerEnter");
    }
}
