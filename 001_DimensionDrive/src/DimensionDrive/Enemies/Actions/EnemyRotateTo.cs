using System;
using DimensionDrive.Enemies.EnemyActions.Data;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Turns the action object about its vertical axis to the heading data.angle, or to the
    /// closest player when aim is set, in data.time seconds with the named ease.
    /// </summary>
    public class EnemyRotateTo : EnemyAction
    {
        private LTDescr tweenDescriptor;

        public EnemyRotateTo(RotateToData _data)
        {
            data = _data;
        }

        public override void ActionStart()
        {
            RotateToData rotateToData = data as RotateToData;
            float heading = rotateToData.aim ? EnemyManager.Instance.AngleToPlayer(ActionObject) : rotateToData.angle;
            float current = ActionObject.transform.rotation.eulerAngles.y;
            LeanTweenType ease = rotateToData.ease.Equals(string.Empty) ? LeanTweenType.notUsed : (LeanTweenType)Enum.Parse(typeof(LeanTweenType), rotateToData.ease);

            // Turns by the yaw difference around down or up, as the turrets aim: from 90 to 30 is
            // 60 degrees around down.
            Vector3 axis = current > heading ? Vector3.down : Vector3.up;
            tweenDescriptor = LeanTween.rotateAround(ActionObject, axis, Mathf.Abs(heading - current), data.time).setEase(ease).setOnComplete(OnActionFinished);
        }

        private void OnActionFinished()
        {
            tweenDescriptor = null;
            OnFinish();
        }

        public override void ActionReset()
        {
            if (tweenDescriptor != null)
            {
                LeanTween.cancel(ActionObject, tweenDescriptor.uniqueId);
            }
            tweenDescriptor = null;
        }
    }
}
