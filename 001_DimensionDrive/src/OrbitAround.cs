/*
 * Rotates the object around origin's position, about the direction axis, at angle degrees per
 * second.
 */
using UnityEngine;

public class OrbitAround : MonoBehaviour
{
	[SerializeField] private Transform origin;
	[SerializeField] private float angle = 1;
	[SerializeField] private Vector3 direction = Vector3.up;

    void Update()
    {
        transform.RotateAround(origin.position, direction, angle * Time.deltaTime);
    }
}
