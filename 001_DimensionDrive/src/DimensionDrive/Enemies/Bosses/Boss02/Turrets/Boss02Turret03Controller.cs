/*
 * Drives a boss turret that opens, then keeps turning toward the player and shooting. OnStart
 * creates BasicFire and fresh TL_MK_Data, shows the turret, plays the open animation and registers
 * for fixed updates. OnUpdate moves from SLEEPING to ACTIVE once the open-idle state is reached,
 * aims on every active update and fires whenever BasicFire is not cooling down. OnStopTurret plays
 * the close animation, and the update loop then hides, destroys and resets the turret back to
 * SLEEPING.
 */
using DimensionDrive.Core.GameLogic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
    public class Boss02Turret03Controller : EnemyControlBase, ITurretController
    {
        [SerializeField]
        EnemyData _enemyData = null;
        [SerializeField]
        GameObject _artGO = null;
        [SerializeField]
        GameObject _collidersGO = null;
        [SerializeField]
        Animator _animator = null;
        [SerializeField]
        TL_MK_Control_Data _data = null;

        [SerializeField]
        EnemyCollisionControl EnemyColControl = null;

        [SerializeField]
        string _closeAnim = null;
        [SerializeField]
        string _openAnim = null;
        [SerializeField]
        string _idleOpenAnim = null;
        [SerializeField]
        EnemyWeaponsManager.EnemyWeapons _enemyWeapon = EnemyWeaponsManager.EnemyWeapons.None;
        Transform _laserTransform = null;

        private BasicFire basicFire;

        Action _endAction = null;

        /// <summary>
        /// Captured in Awake; the paths that hide the turret restore it, undoing the turns made by
        /// Aim.
        /// </summary>
        Quaternion _initialRotation;

        /// <summary>
        /// Starts hidden without colliders; BuildWeapons reads the children of cannon, which must
        /// be assigned by then.
        /// </summary>
        void Awake()
        {
            enemyState = EnemyBasicStates.SLEEPING;

            _artGO.SetActive(false);
            _collidersGO.SetActive(false);

            artObjRef = this.gameObject.transform;
            meshFlashController = this.gameObject.GetComponentsInChildren<MeshFlashController>();
            for (int i = 0; i < meshFlashController.Length; i++)
            {
                if (meshFlashController[i] != null)
                {
                    meshFlashController[i].Initialize();
                }
            }
            BuildWeapons();

            _initialRotation = transform.rotation;
        }

        public void OnStart()
        {
            this.basicFire = new BasicFire(_enemyWeapon);

            enemyState = EnemyBasicStates.SLEEPING;

            enemyData = new TL_MK_Data(_enemyData, _enemyData.enemy, EnemyConfiguration.CONF_TYPE.SF_CONF);

            _artGO.SetActive(true);
            _collidersGO.SetActive(true);

            // Layer -1 lets the Animator pick the state by name on any layer.
            _animator.Play(_openAnim, -1);

            LeanTween.cancel(this.gameObject);
            EnemyState = EnemyBasicStates.SLEEPING;

            GameLogic.Instance.RegisterFixedUpdatableObject(this);

            EnemyColControl.Initialize(OnPlayerBullets, null, OnPlayerCollision, null, null, this.gameObject.transform);
        }

        public override void OnUpdate(float dt)
        {
            if (EnemyState.Equals(EnemyBasicStates.SLEEPING))
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName(_idleOpenAnim))
                {
                    // The first aim happens on the same update that activates the turret, so it
                    // already faces the player before the following update fires.
                    EnemyState = EnemyBasicStates.ACTIVE;
                    Aim();
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                // Aim runs on every active update, so the turret tracks the player; firing still
                // depends on the BasicFire cooldown and fiireRate.
                Aim();
                if (basicFire.status != BasicFire.FIRING_STATUS.COOLING_DOWN)
                {
                    this.basicFire.FireSimple(this.gunsList, _data.fiireRate);
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.WAIT_TO_BE_DESPAWNED))
            {
                // The stop completes only after the close animation has reached the Idle state.
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    if (_endAction != null)
                    {
                        _endAction();
                    }

                    GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                    EnemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
                    _artGO.SetActive(false);
                    _collidersGO.SetActive(false);
                    transform.rotation = _initialRotation;
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.WAIT_TO_BE_DESTROYED))
            {
                // DestroyEnemy comes from the base class; afterwards the turret is back in
                // SLEEPING with its start rotation, ready for another OnStart.
                DestroyEnemy();
                _collidersGO.SetActive(false);
                _artGO.SetActive(false);
                EnemyState = EnemyBasicStates.SLEEPING;
                GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                transform.rotation = _initialRotation;
            }
        }

        //LIFE CYCLE
        public void OnDestroyTurret()
        {
            // Ignored unless active; otherwise the shield is set to -1 and the base OnCheckShield
            // decides the outcome.
            if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                return;
            }

            enemyData.shield = -1;

            OnCheckShield();
        }

        public void OnStopTurret(Action endAction)
        {
            _endAction = endAction;
            OnPrepareTurretForStop();
        }

        private void OnPrepareTurretForStop()
        {
            // A non-active turret ends at once. One still opening is unregistered, hidden and
            // re-rotated, and the end callback runs immediately in any non-active state.
            if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                if (enemyState.Equals(EnemyBasicStates.SLEEPING))
                {
                    GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                    _artGO.SetActive(false);
                    _collidersGO.SetActive(false);
                    transform.rotation = _initialRotation;
                }
                if (_endAction != null)
                {
                    _endAction();
                }
                return;
            }

            // An active turret cancels tweens, plays the close animation and drops its colliders;
            // OnUpdate finishes once Idle is reached.
            LeanTween.cancel(this.gameObject);
            EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
            _animator.Play(_closeAnim, -1);
            _collidersGO.SetActive(false);
        }

        /// <summary>
        /// Rotates by the yaw gap to the player with zero duration, choosing the down axis when the
        /// current yaw is larger. For example, yaw 90 and target 120 gives a 30 degree turn about
        /// the up axis.
        /// </summary>
        void Aim()
        {
            float angle = EnemyManager.Instance.AngleToPlayer(artObjRef.gameObject);
            float val;
            Vector3 dir;
            if (artObjRef.gameObject.transform.rotation.eulerAngles.y > angle)
            {
                dir = Vector3.down;
                val = (artObjRef.rotation.eulerAngles.y - angle);
            }
            else
            {
                dir = Vector3.up;
                val = (angle - artObjRef.transform.rotation.eulerAngles.y);
            }
            LeanTween.rotateAround(artObjRef.gameObject, dir, val, 0f).setOnComplete(OnFire);
            return;
        }

        private void OnFire()
        {
        }

        /// <summary>
        /// Fills gunsList with the direct children of cannon, clearing it first so a repeat call
        /// does not add duplicates.
        /// </summary>
        public override void BuildWeapons()
        {
            if (gunsList == null)
            {
                gunsList = new List<GameObject>();
            }
            gunsList.Clear();

            foreach (Transform child in cannon.transform)
            {
                gunsList.Add(child.gameObject);
            }
        }
    }
}
