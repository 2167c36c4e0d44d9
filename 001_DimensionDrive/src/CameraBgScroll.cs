/*
 * Each frame while the camera manager's scrollSpeed is positive, translates the object in world
 * space along directionVector.
 */
using UnityEngine;
using DimensionDrive.Cameras;

public class CameraBgScroll : ObdaRex.TAGameObject {

	// cameraVector
	public float scrollSpeed;
	Vector3 cameraMovement;
    public Vector3 directionVector = new Vector3(0, 1, 0);
	
	// Start
	void Start () {
		myTransform = transform;
	}
	// Update
	void Update () {
		 scrollSpeed = CameraManager.Instance.scrollSpeed;
		// Move only while the camera is scrolling
		if(scrollSpeed > 0)
		{
            // scrollSpeed 2, deltaTime 0.5, worldTimer 1 and direction (0,1,0) move it 1 unit up.
            cameraMovement = scrollSpeed * directionVector * Time.deltaTime * Core.WorldTime.Instance.worldTimer;
            myTransform.Translate(cameraMovement, Space.World);
		}
	}
}
