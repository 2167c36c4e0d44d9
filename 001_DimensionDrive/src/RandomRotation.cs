/*
 * Each frame picks a random orientation and slerps toward it by deltaTime*speed, giving a restless
 * wander; speed 0 leaves the rotation unchanged.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {
    public float speed;

    Quaternion RotationCalc;

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update()
    {
        RotationCalc = Quaternion.Euler(new Vector3(Random.Range(-180f, 180f), Random.Range(-180f, 180f), Random.Range(-180f, 180f)));
        transform.rotation = Quaternion.Slerp(transform.rotation, RotationCalc, Time.deltaTime * speed);
    }
}
