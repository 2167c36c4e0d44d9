using System;
using DimensionDrive.Enemies.EnemyActions.Data;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Tweens the action object to the local position (x, y, z) in data.time seconds with the
    /// named ease; an empty ease name means no easing.
    /// </summary>
    public class EnemyMoveTo : EnemyAction
    {
        private LTDescr tweenDescriptor;

        public EnemyMoveTo(MoveToActionData _data)
        {
            data = _data;
        }

        public override void ActionStart()
        {
            MoveToActionData moveToData = data as MoveToActionData;
            LeanTweenType ease = moveToData.ease.Equals(string.Empty) ? LeanTweenType.notUsed : (LeanTweenType)Enum.Parse(typeof(LeanTweenType), moveToData.ease);

            tweenDescriptor = LeanTween.moveLocal(ActionObject, new Vector3(moveToData.x, moveToData.y, moveToData.z), data.time).setEase(ease).setOnComplete(OnActionFinished);
        }

        private void OnActionFinished()
        {
            tweenDescriptor = null;
            OnFinish();
        }

        public override void ActionReset()
        {
            // Only this action's tween is cancelled: other actions of the step may tween the same
            // object.
            if (tweenDescriptor != null)
            {
                LeanTween.cancel(ActionObject, tweenDescriptor.uniqueId);
            }
            tweenDescriptor = null;
        }
    }
}
