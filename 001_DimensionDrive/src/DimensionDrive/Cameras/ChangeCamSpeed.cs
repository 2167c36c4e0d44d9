/*
 * Trigger volume that, when an object named LTopCameraCollider or RTopCameraCollider enters, asks
 * CameraManager to set the chosen camera kind to speed times its nominal level speed.
 */
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Cameras
{
    public class ChangeCamSpeed : ObdaRex.TAGameObject
    {
        public CameraManager.CAMERAS camera;
        [Tooltip("Speed is a % value (0-1) of nominal speed")]
        public float speed;
        [Tooltip("Time needed to slow or increase the scroll speed")]
        public float elapsedTime;

        public void OnTriggerEnter(Collider other)
        {
            if (other.name.Equals("LTopCameraCollider") || other.name.Equals("RTopCameraCollider"))
            {
                CameraManager.Instance.ChangeCamSpeed(camera, speed);
            }
        }
    }
}
