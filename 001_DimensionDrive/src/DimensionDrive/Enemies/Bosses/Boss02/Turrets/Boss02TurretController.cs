/*
 * Runs a boss turret whose behaviour comes from a JSON-built action list, and closes it through a
 * separate play-animation action. Awake builds both, and OnStart activates the turret, starts the
 * action manager and registers it for initialization and updates. OnStopTurret cancels the actions
 * and starts the close animation, whose finish callback hides the art and runs the caller's end
 * action.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.GenericObjects;
using System;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
    public class Boss02TurretController : EnemyControl, ITurretController
    {
        [SerializeField]
        GameObject ArtGO = null;

        [SerializeField]
        GameObject collidersGO = null;

        [SerializeField]
        string closeAnimation = "Boss2_Turret1_close";
        EnemyPlayAnim playCloseAnimAction;
        EnemyActionManager actionManagerClose;

        Action onCloseActionEnded;

        void Awake()
        {
            enemyState = EnemyBasicStates.SLEEPING;
            collidersGO.SetActive(false);

            // The close action targets the child object named Animator and calls OnStopTurretEnded
            // when it finishes.
            PlayAnimData closeTunrretData = new PlayAnimData();
            closeTunrretData.animationName = closeAnimation;
            closeTunrretData.objName = "Animator";
            closeTunrretData.stepNum = 0;
            closeTunrretData.time = 0;
            playCloseAnimAction = new EnemyPlayAnim(closeTunrretData);
            playCloseAnimAction.ActionObject = Utils.getChildGameObject(this.gameObject, "Animator");
            playCloseAnimAction.OnFinish = OnStopTurretEnded;

            // The action list is built only once, from jsonInput, with each action reporting back
            // to the manager's OnActionFinished.
            if (actionManager == null)
            {
                actionManager = EnemyActionManager.create();
                actionManager.ActionsList = EnemyActionBuilder.BuildActionListFromJson(jsonInput, gameObject, actionManager.OnActionFinished);
            }

            ArtGO.SetActive(false);
        }

        void Test()
        {
            OnStopTurret(null);
        }

        public void OnStart()
        {
            enemyState = EnemyBasicStates.ACTIVE;

            ArtGO.SetActive(true);
            ArtGO.transform.rotation = Quaternion.identity;

            actionManager.OnManagerStart();
            actionManager.OnManagerFinished = OnManagerFinished;

            Initialize("");
            EnemyCollision.OnEnvCollisionDLG = null; //unsubscribe from collision damage
            GameLogic.Instance.RegisterInitializableObject(this);
            GameLogic.Instance.RegisterUpdatableObject(this);
        }

        //LIFE CYCLE
        public void OnDestroyTurret()
        {
            // Only an active turret reacts. It is marked as destroyed by the environment, its
            // shield is set to -1, and its actions are cancelled and reset before the art is
            // hidden.
            if(!enemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                return;
            }

            destroyedBy = DESTROYED_BY.ENVIRONMENT;
            turretData.shield = -1;
            actionManager.OnCancelAllActions();
            actionManager.OnManagerReset();
            ArtGO.SetActive(false);
        }

        public void OnStopTurret(Action endAction)
        {
            // Colliders go off and running actions are cancelled before the close animation
            // starts.
            collidersGO.SetActive(false);
            actionManager.OnCancelAllActions();
            actionManager.OnManagerReset();
            onCloseActionEnded = endAction;
            playCloseAnimAction.ActionStart();
        }

        void OnStopTurretEnded()
        {
            // Resetting the close action lets it be started again by a later stop.
            playCloseAnimAction.ActionReset();
            ArtGO.SetActive(false);
            if (onCloseActionEnded != null)
            {
                onCloseActionEnded();
            }
        }

        /// <summary>
        /// When the action list runs out, any remaining actions are cancelled.
        /// </summary>
        void OnManagerFinished()
        {
            actionManager.OnCancelAllActions();
        }
    }
}
