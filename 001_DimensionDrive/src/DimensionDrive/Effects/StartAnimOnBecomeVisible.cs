/*
 * Plays a named Animator state after a delay once the object becomes visible. The state field lets
 * a GameLogic reset replay Idle and restart the delayed animation, except while the object is
 * invisible. On becoming invisible, pending timers are cancelled and OnStopAnimation is scheduled;
 * its body is empty.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Effects {

    /// <summary>
    /// Support only for animator->no legacy.
    /// </summary>
    public class StartAnimOnBecomeVisible : TAGameObject, IInitializableObject {

        private enum ANIM_STATES {
            IDLE,
            VISIBLE,
            INVISIBLE
        }

        public string animationName;
        public float delay;
        [Tooltip("ALWAYS assign this!!!")]
        public Animator anim;

        private ANIM_STATES state;

        void Awake() {
            state = ANIM_STATES.IDLE;
            //workaround
            if (anim == null) {
                // Falls back to an Animator on the same GameObject when none was set in the
                // inspector.
                anim = transform.gameObject.GetComponent<Animator>();
            }

            GameLogic.Instance.RegisterInitializableObject(this);
        }

        public void OnInitializeBase() {
            StopAllCoroutines();
            // Layer -1 lets Unity pick the layer holding Idle, and 0 restarts it from the
            // beginning.
            anim.Play("Idle", -1, 0f);
            // IDLE also passes, so a reset before any visibility callback still starts the
            // animation.
            if (!state.Equals(ANIM_STATES.INVISIBLE)) {
                OnBecameVisible();
            }
        }

        void OnBecameVisible() {
            state = ANIM_STATES.VISIBLE;
            StartCoroutine(new Timer(delay, false, OnStartAnimation).Start());
        }

        void OnBecameInvisible() {
            state = ANIM_STATES.INVISIBLE;
            StopAllCoroutines();
            //NO IDEA WHY gameObject.activeSelf IS FALSE AT THIS POINT
            if (gameObject.activeSelf) {
                // The wait is double the delay, or 2 seconds when delay is 0 or less; a delay of
                // 0.5 gives 1 second.
                StartCoroutine(new Timer(delay > 0 ? delay * 2f : 2f, false, OnStopAnimation).Start());
            }
        }

        void OnStopAnimation() {
            //Code at the end of object lifetime
        }

        void OnStartAnimation() {
            anim.Play(animationName, -1, 0.0f);
        }


    }

}
