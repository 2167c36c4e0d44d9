/*
 * Turns the object about Y with LeanTween once it becomes visible. Start captures the starting
 * rotation and registers with GameLogic. A GameLogic reset then cancels the tween and restores
 * that rotation.
 */
using DimensionDrive.Core.GameLogic;
using ObdaRex;
using DimensionDrive.Core.GameLogic.Interfaces;
using UnityEngine;

namespace DimensionDrive.Effects {

    public class RotateSprite : TAGameObject, IInitializableObject {

        public bool isPingPong = false;
        public bool isRepeating;
        public float angle;
        public float duration;

        private Quaternion initialRotation;

        void Start() {
            GameLogic.Instance.RegisterInitializableObject(this);
            initialRotation = transform.rotation;
        }

        public void OnInitializeBase() {
            LeanTween.cancel(gameObject);
            transform.rotation = initialRotation;
        }

        void OnBecameVisible() {
                // setRepeat(-1) repeats forever and 0 runs once; ping-pong swings back and forth
                // indefinitely.
                var tween = LeanTween.rotateY(gameObject, angle, duration).setRepeat(isRepeating ? -1 : 0);
                if (isPingPong) tween.setLoopPingPong(-1);
            
        }

    }

}
