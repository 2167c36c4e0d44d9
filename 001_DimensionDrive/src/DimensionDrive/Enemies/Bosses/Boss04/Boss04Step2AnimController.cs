/*
 * Forwards a parameterless notification to the callback assigned to OnAnimationFram, where
 * Boss04Step2Controller plugs in its art-reveal handler. If no callback is set, nothing happens.
 */
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss04
{
    public class Boss04Step2AnimController : TAGameObject
    {
        #region gets and sets
        public System.Action OnAnimationFram{ get; set;}
        #endregion

        #region Boss controller actions
        public void RaiseEndAnimFrame()
        {
            if (OnAnimationFram != null)
            {
                OnAnimationFram();
            }
        }
        #endregion
    }
}
