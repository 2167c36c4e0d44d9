/*
 * Scrolls this object forward along world Z at CameraManager's enemy-camera speed, picking the
 * left or right speed by whether its child camera's viewport starts at x = 0.
 */
using UnityEngine;
using DimensionDrive.Cameras;

public class CameraScroll : ObdaRex.TAGameObject
{
    float scrollSpeed = 0f;
    bool isLeftCamera;
    CameraManager camManger;
    // Use this for initialization
    void Start()
    {
        isLeftCamera = GetComponentInChildren<Camera>().rect.x == 0 ? true : false;
        myTransform = transform;
        camManger = CameraManager.Instance;
    }
	
    // Update is called once per frame
    void Update()
    {
        scrollSpeed = isLeftCamera ? camManger.eCamLeftSpeed : camManger.eCamRightSpeed;
        if (scrollSpeed > 0) myTransform.Translate(0, 0, scrollSpeed * Time.deltaTime, Space.World);
        
    }

}
