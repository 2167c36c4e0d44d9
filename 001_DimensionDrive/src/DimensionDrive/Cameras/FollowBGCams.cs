/*
 * Each frame copies the left or right background camera object's position from CameraManager,
 * multiplied per axis by axisEnabled, so 0 pins that axis at 0 and 1 follows it.
 */
using ObdaRex;
using UnityEngine;
namespace DimensionDrive.Cameras
{
    public class FollowBGCams : TAGameObject
    {
        [SerializeField]
        bool isLeft;
        GameObject objectToFollow;

        public Vector3 axisEnabled;
        // Use this for initialization
        void Start()
        {
            myTransform = transform;
            objectToFollow = isLeft ? CameraManager.Instance.LeftBGCameraGO : CameraManager.Instance.RightBGCameraGO;
        }

        // Update is called once per frame
        void Update()
        {
            myTransform.position = Vector3.Scale(objectToFollow.transform.position, axisEnabled);
        }
    }
}
