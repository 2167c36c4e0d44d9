/*
 * Spins the object around rotDirection in its own space at rotSpeed degrees per second. Once a
 * bottom camera collider enters its trigger, it stops spinning and destroys the whole GameObject
 * timeToDestroy seconds later.
 */
using UnityEngine;
using ObdaRex;

public class RotateObject : TAGameObject
{

    public float rotSpeed;
	public float timeToDestroy;
	public Vector3 rotDirection;
	private Timer t;
	
	void Awake()
	{
		myTransform = transform;
		timeToDestroy = 1.0f;
    }
	
	void Start()	{
		isActive = true;
	}

	public void Initialize (float _speed, float _time, float _radius, Vector3 _rotDirection) {
		
		isActive = true;
		rotSpeed = _speed;
        timeToDestroy = _time;
        rotDirection = _rotDirection;
		// Pushes the object _radius units along world forward, e.g. from (0,0,0) with radius 2 to
		// (0,0,2).
		myTransform.position = myTransform.position + Vector3.forward * _radius;

	}
	
	void Update ()
	{
		if(isActive)
		{
            myTransform.Rotate(rotDirection, Time.deltaTime*rotSpeed, Space.Self);
		}
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "LBottomCameraCollider" || other.name == "RBottomCameraCollider")
        {
            // A negative timeToDestroy keeps the object; clearing isActive stops the spin and
            // keeps a second trigger from scheduling another destroy.
            if (isActive && timeToDestroy >= 0)
            {
                t = new Timer(timeToDestroy, false, DestroyRotator);
                LevelLoader.MakeCoroutine(t.Start());
                isActive = false;
            }
        }
    }

	public void DestroyRotator()
	{
		Destroy(this.gameObject);
	}
}
