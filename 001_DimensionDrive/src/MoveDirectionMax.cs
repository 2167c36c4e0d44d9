/*
 * Moves the object across the XZ plane at speed units per second. moveDir is normalized, so its
 * length has no effect.
 */
using UnityEngine;

public class MoveDirectionMax : MonoBehaviour
{
	[SerializeField] private Vector2 moveDir = new Vector2(1, 0);
	[SerializeField] private float speed = 1;

	void Update()
	{
		transform.position += new Vector3(moveDir.normalized.x, 0, moveDir.normalized.y) *
							speed * Time.deltaTime;
	}
}
