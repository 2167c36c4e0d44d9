/*
 * Each frame, moves this object to the left or right background camera chosen at Start, scaled per
 * axis by axisEnabled. A zero component pins that axis at 0.
 */
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Cameras
{
	public class FollowObjectGameCams : TAGameObject
	{
		[SerializeField] private bool isLeft;

		private GameObject objectToFollow;
		public Vector3 axisEnabled;

		private void Start()
		{
		    myTransform = transform;
		    objectToFollow = isLeft ? CameraManager.Instance.LeftBGCameraGO : CameraManager.Instance.RightBGCameraGO;
		}
		
		

		private void Update()
		{
			myTransform.position = Vector3.Scale(objectToFollow.transform.position, axisEnabled);
		}
	}
}
