/*
 * Inspector settings for a TP turret: sway angle and duration, activation delay and firing rate,
 * passed to TP_MK_Control.Initialize.
 */
using DimensionDrive.Enemies.Actions;
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Enemies.TP {
    [System.Serializable]
    public class TP_MK_Control_Data {
        [SerializeField]
        public float angle;
        [SerializeField]
        public float time;
        [SerializeField]
        public float timeDelay;
        [SerializeField]
        public float fiireRate;
    }
}
