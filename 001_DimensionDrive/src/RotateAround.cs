/*
 * While active, rotates the object each frame by rotationSpeed degrees per second about its local
 * axes; Initialize switches it on with a new speed.
 */
using UnityEngine;
using ObdaRex;

public class RotateAround : TAGameObject {
	
	public Vector3 rotationSpeed;
	public float timeToDestroy;
	public bool enabledOnAwake = true;
	
	void Awake()
	{
		myTransform = transform;
		timeToDestroy = 0;
		isActive = enabledOnAwake;
	}


	public void Initialize(Vector3 _speed, float _time)
	{
		isActive = true;
		rotationSpeed = _speed;
		timeToDestroy = _time;
	}

	void Update ()
	{
		if(isActive)
		{
			myTransform.Rotate(Time.deltaTime*rotationSpeed.x,Time.deltaTime*rotationSpeed.y,Time.deltaTime*rotationSpeed.z);
		}
	}
}
