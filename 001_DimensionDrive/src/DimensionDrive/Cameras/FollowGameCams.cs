/*
 * Tracks the left or right game camera object per axis, but only after OnInitialize: Start records
 * the start position and deactivates tracking, and OnInitialize restores that position, picks the
 * target from CameraManager and enables following.
 */
using UnityEngine;
using ObdaRex;
namespace DimensionDrive.Cameras
{ 
    public class FollowGameCams : TAGameObject
    {
        [SerializeField]
        bool isLeft;
        GameObject objectToFollow;
        public Vector3 axisEnabled;
        private Vector3 _intialPosition;

        // Use this for initialization
        void Start()
        {
            isActive = false;
			_intialPosition = this.transform.position;
        }

        public void OnInitialize()
        {
            this.transform.position = this._intialPosition;
            objectToFollow = isLeft ? CameraManager.Instance.LeftGameCameraGO : CameraManager.Instance.RightGameCameraGO;
            isActive = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (!isActive || objectToFollow == null)
            {
                return;
            }

            // axisEnabled (1,0,1) follows X and Z and holds Y at 0.
            transform.position = Vector3.Scale(objectToFollow.transform.position, axisEnabled);
        }
    }
}
