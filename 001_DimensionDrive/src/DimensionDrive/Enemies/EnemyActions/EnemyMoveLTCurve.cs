/*
 * Moves the action's object along a LeanTween path, with a duration derived from the path length
 * and a wanted speed. The data constructor resolves the path either from a named PathManager curve
 * or from a scene object holding a LeanTweenPath, and parses the ease name into LeanTweenType. The
 * parameterless constructor leaves everything unset so callers can fill in the properties.
 * ActionStart builds the tween and hooks OnFinish to its completion; ActionReset cancels the
 * tweens on the object.
 */
using System;
using UnityEngine;

namespace DimensionDrive.Enemies.EnemyActions
{
	public class EnemyMoveLTCurve : EnemyAction
    {
        public float Speed { get; set; }
        public LeanTweenType EaseType { get; set; }
        public LeanTweenPath LeanTweenPathData { get; set; }
        public float startDelay { get; set; }
        public bool OrientedToPath { get; set; }
        public bool UsingDisplacement { get; set; }


        private LTDescr tweenDescriptor;


        public EnemyMoveLTCurve(DimensionDrive.Enemies.EnemyActions.Data.MoveToLTActionData _data)
        {
            data = _data;
            // Enum.Parse is case-sensitive and throws when the string is not a member name.
            EaseType = (LeanTweenType)System.Enum.Parse(typeof(LeanTweenType), _data.ease);

            // A null or empty pathName falls back to finding a scene GameObject by the name in
            // pathObject.
            if (_data.pathName != null && !_data.pathName.Equals(string.Empty))
            {
				global::Enemies.PathManager.CurveNames curveName = (global::Enemies.PathManager.CurveNames)System.Enum.Parse(typeof(global::Enemies.PathManager.CurveNames), _data.pathName);
				LeanTweenPathData = global::Enemies.PathManager.Instance.GetPath(curveName);
			}
			else
				LeanTweenPathData = GameObject.Find(_data.pathObject).GetComponent<LeanTweenPath>();
			           
			Speed = _data.speed;
            OrientedToPath = _data.orientedToPath;
            tweenDescriptor = null;
            // Displacement starts off, so the path points are used as absolute local positions.
            UsingDisplacement = false;
        }

        public EnemyMoveLTCurve()
        {
            OnFinish = null;
			LeanTweenPathData = null;
            EaseType = LeanTweenType.notUsed;
            Speed = 0;
            startDelay = 0;
            tweenDescriptor = null;
            OrientedToPath = false;
            UsingDisplacement = false;
        }
        
        public override void ActionReset()
        {
            if (tweenDescriptor != null)
            {
                // Cancelling by GameObject stops every LeanTween on ActionObject, not only the one
                // started here.
                LeanTween.cancel(ActionObject);
            }
            tweenDescriptor = null;
        }

        public override void ActionStart()
        {
            // moveLocal's third argument is a duration in seconds, which GetTweenSpeed works out
            // from the length and Speed.
            tweenDescriptor = LeanTween.moveLocal(ActionObject, GetAdjustedPath(), GetTweenSpeed());

            tweenDescriptor.setDelay(startDelay);
            tweenDescriptor.setEase(EaseType);
            tweenDescriptor.setOrientToPath(OrientedToPath);

            // Assigned directly, so a null OnFinish means no completion callback.
            tweenDescriptor.onComplete = OnFinish;
        }

        /// <summary>
        /// With displacement, each point is offset by the object's local position at start. For
        /// example, point (0,2,0) on an object at (5,0,0) becomes (5,2,0). Without displacement,
        /// the path's own array is returned unchanged.
        /// </summary>
        private Vector3[] GetAdjustedPath()
        {
			Vector3[] result = LeanTweenPathData.vec3;
            if (UsingDisplacement)
            {
				result = new Vector3[LeanTweenPathData.vec3.Length];
                for (int i = 0; i < LeanTweenPathData.vec3.Length; i++)
                {
					result[i] = ActionObject.transform.localPosition + LeanTweenPathData.vec3[i];						
                }
            }
            return result;
        }

        /// <summary>
        /// Duration is the Bezier length divided by Speed; for example, a length of 20 at speed 5
        /// gives 4 seconds. Length is measured on the undisplaced points, which match the offset
        /// ones because a translation keeps lengths. A Speed of 0 gives an infinite float.
        /// </summary>
        private float GetTweenSpeed()
        {
            LTBezierPath path = new LTBezierPath(LeanTweenPathData.vec3);
            float distance = path.length;
            return distance / Speed;
        }
    }
}
