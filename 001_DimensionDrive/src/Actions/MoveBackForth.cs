/*
 * Moves the object by the offset moveTo with a LeanTween once a top camera collider enters its
 * trigger, and puts it back some time after a bottom camera collider leaves. Start records the
 * origin before the first reset, so OnInitializeBase restores that same position.
 */
using UnityEngine;
using ObdaRex;
using System;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace Actions
{
    public class MoveBackForth : TAGameObject, IInitializableObject
    {
        private void Start()
        {
            this.origin = base.transform.position;
            this.OnInitializeBase();
            DimensionDrive.Core.GameLogic.GameLogic.Instance.RegisterInitializableObject(this);
        }

        public virtual void OnInitializeBase()
        {
            // tween stays null until the first OnStart, so the first reset skips cancelling; after
            // that, every tween on this GameObject is cancelled, not only this one.
            if (this.tween != null)
            {
                LeanTween.cancel(base.gameObject);
            }
            base.transform.position = this.origin;
            this.isActive = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.name.Equals("LTopCameraCollider") || other.name.Equals("RTopCameraCollider"))
            {
                if (!this.isActive)
                {
                    this.isActive = true;
                    this.OnStart();
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name.Equals("LBottomCameraCollider") || other.name.Equals("RBottomCameraCollider"))
            {
                if (this.isActive)
                {
                    // The reset waits on a Timer coroutine built with 5.5 seconds and
                    // OnInitializeBase as its callback.
                    base.StartCoroutine(new Timer(5.5f, false, this.OnInitializeBase).Start());
                    this.isActive = false;
                }
            }
        }

        private void OnStart()
        {
            if (this.loop)
            {
                // The target is relative to origin: origin (0,2,0) with moveTo (3,0,0) tweens to
                // (3,2,0) over time seconds, ping-ponging when loop is set.
                this.tween = LeanTween.move(base.gameObject, this.origin + this.moveTo, this.time).setEase(this.tweenType).setLoopPingPong();
                return;
            }
            this.tween = LeanTween.move(base.gameObject, this.origin + this.moveTo, this.time).setEase(this.tweenType);
        }

        public Vector3 moveTo;

        public float time;

        public LeanTweenType tweenType;

        public bool loop = true;

        private LTDescr tween;

        private Vector3 origin;
    }
}
