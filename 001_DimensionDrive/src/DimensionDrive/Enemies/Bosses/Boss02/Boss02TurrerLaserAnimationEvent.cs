/*
 * Forwards each OnAnimEnded call to OnAnimEndedCallback, and does nothing when no callback is set.
 */
using UnityEngine;
using System;
using ObdaRex;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
    public class Boss02TurrerLaserAnimationEvent : TAGameObject
    {
        public Action OnAnimEndedCallback { get; set; }
        public void OnAnimEnded()
        {
            if (OnAnimEndedCallback != null) OnAnimEndedCallback();
        }
    }
}
