/*
 * Drives a boss turret that fires a single continuous laser once it has opened. OnStart builds
 * fresh data and BasicFire, shows the turret, plays the open animation and registers for fixed
 * updates. When the open-idle state is reached, OnUpdate makes the turret active, fires the laser
 * from cannon, keeps its transform and may start a ping-pong sweep. Stopping despawns the laser
 * and plays the close animation, after which OnUpdate hides, destroys and resets the turret to
 * SLEEPING.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.GenericObjects;
using System;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
    public class Boss02TurretLaserController : EnemyControlBase, ITurretController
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
        /// <summary>
        /// Transform returned by FireLaser; it is handed back to EnemyWeaponsManager as LaserMedium
        /// when the turret stops or is destroyed.
        /// </summary>
        Transform _laserTransform = null;

        private BasicFire basicFire;

        Action _endAction = null;
        Quaternion _initialRotation;

        /// <summary>
        /// Hides the art, sets up mesh flashing and collects the guns; BuildWeapons needs cannon
        /// assigned.
        /// </summary>
        void Awake()
        {
            enemyState = EnemyBasicStates.SLEEPING;

            _artGO.SetActive(false);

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

        void Test()
        {
            OnStopTurret(null);
        }



        public void OnStart()
        {
            enemyState = EnemyBasicStates.SLEEPING;

            enemyData = new TL_MK_Data(_enemyData, _enemyData.enemy, EnemyConfiguration.CONF_TYPE.SF_CONF);

            _artGO.SetActive(true);
            _collidersGO.SetActive(true);

            this.basicFire = new BasicFire(_enemyWeapon);
            // The art starts each run from identity rotation.
            _artGO.transform.rotation = Quaternion.identity;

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
                    EnemyState = EnemyBasicStates.ACTIVE;
                    // The laser is fired once, on the update that activates the turret; nothing
                    // more happens per update while ACTIVE.
                    _laserTransform = this.basicFire.FireLaser(cannon);
                    // With angle 45 and time 3, the turret sweeps 45 degrees about its local up
                    // axis over 3 seconds and back, repeating; an angle of 0 keeps it still.
                    if (_data.angle != 0f)
                    {
                        LeanTween.rotateAroundLocal(this.gameObject, Vector3.up, _data.angle, _data.time).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
                    }
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.ACTIVE))
            {
            }
            else if (EnemyState.Equals(EnemyBasicStates.WAIT_TO_BE_DESPAWNED))
            {
                // The stop finishes only when the close animation reaches Idle: the end callback
                // runs, the turret leaves fixed updates, hides and restores its rotation.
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
                // Tears down through the base DestroyEnemy, cancels tweens, returns the laser to
                // the weapons manager and goes back to SLEEPING for reuse.
                _collidersGO.SetActive(false);
                DestroyEnemy();
                _artGO.SetActive(false);
                LeanTween.cancel(this.gameObject);
                EnemyState = EnemyBasicStates.SLEEPING;
                EnemyWeaponsManager.Instance.DespawnEnemyWeapon(_laserTransform, EnemyWeaponsManager.EnemyWeapons.LaserMedium);
                GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                transform.rotation = _initialRotation;
            }
        }

        //LIFE CYCLE
        public void OnDestroyTurret()
        {
            // Only an active turret is affected; its shield goes to -1 and the base OnCheckShield
            // acts on it.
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
            if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                if (enemyState.Equals(EnemyBasicStates.SLEEPING))
                {
                    // A turret that is still opening leaves the update loop so it never becomes active.
                    GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                    _artGO.SetActive(false);
                    _collidersGO.SetActive(false);
                }
                // Any non-active state, including one still opening, runs the end callback at
                // once.
                if (_endAction != null)
                {
                    _endAction();
                }
                return;
            }

            // An active turret stops its sweep, gives its laser back, plays the close animation
            // and drops its colliders immediately.
            LeanTween.cancel(this.gameObject);
            EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
            EnemyWeaponsManager.Instance.DespawnEnemyWeapon(_laserTransform, EnemyWeaponsManager.EnemyWeapons.LaserMedium);
            _animator.Play(_closeAnim, -1);
            _collidersGO.SetActive(false);
        }

        /// <summary>
        /// Gathers the direct children of cannon into gunsList, cleared first to avoid duplicates
        /// on a repeat call.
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
