/*
 * Drives a boss turret that opens, sweeps and shoots, and defines the tuning and data types the
 * other Boss02 turrets also use. OnStart shows the turret, plays its open animation and registers
 * it for fixed updates. OnUpdate then runs a state machine: SLEEPING until the animator reaches
 * the open-idle state, then ACTIVE while firing through BasicFire. After OnStopTurret it is
 * WAIT_TO_BE_DESPAWNED, then WAIT_TO_BE_DESTROYED, then SLEEPING again. OnStart must run before
 * any update, since it creates basicFire and enemyData.
 */
using DimensionDrive.Core.GameLogic;
using System;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
    /// <summary>
    /// Inspector tuning per turret: angle and time drive the ping-pong sweep, and fiireRate is
    /// passed to BasicFire and scales the shoot-animation delay.
    /// </summary>
    [System.Serializable]
    public class TL_MK_Control_Data
    {
        [SerializeField]
        public float angle;
        [SerializeField]
        public float time;
        [SerializeField]
        public float timeDelay;
        [SerializeField]
        public float fiireRate;
    }
    [System.Serializable]
    public class TL_MK_Data : EnemyDataBase
    { 
          public TL_MK_Data(EnemyData _data, string _name, EnemyConfiguration.CONF_TYPE _conf) : base (_data, _name, _conf) { }
    }

    public class Boss02Turret01Controller : EnemyControlBase, ITurretController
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
        /// Captured in Awake and restored on despawn, so a sweep left mid-swing does not carry into
        /// the next OnStart.
        /// </summary>
        Quaternion _initialRotation;

        /// <summary>
        /// Starts hidden and without colliders; BuildWeapons reads the children of the inherited
        /// cannon reference, which must be assigned before Awake.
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

            // Layer -1 lets the Animator play the first state with this name on any layer.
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
                // The turret only becomes active once the open animation has handed over to the
                // open-idle state.
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName(_idleOpenAnim))
                {
                    EnemyState = EnemyBasicStates.ACTIVE;

                    // An angle of 0 disables the sweep. With angle 30 and time 2, the turret turns
                    // 30 degrees about its local up axis over 2 seconds, then back, looping with
                    // sine easing.
                    if (_data.angle != 0f)
                    {
                        LeanTween.rotateAroundLocal(this.gameObject, Vector3.up, _data.angle, _data.time).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
                    }
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                // Whenever BasicFire is not cooling down, the guns fire and the shoot animation is
                // queued at 80% of fiireRate, e.g. 0.8 s for a rate of 1.
                if (basicFire.status != BasicFire.FIRING_STATUS.COOLING_DOWN)
                {
                    StartCoroutine(new Timer(_data.fiireRate * 0.8f, false, OnPlayShootingAnim).Start());
                    this.basicFire.FireSimple(this.gunsList, _data.fiireRate);
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.WAIT_TO_BE_DESPAWNED))
            {
                // Waits for the close animation to end in the Idle state before finishing the
                // stop.
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    if (_endAction != null)
                    {
                        _endAction();
                    }

                    // If a legacy Animation component on the animator object has an Idle clip, the
                    // Animator is also set to its Idle state.
                    Animation anim = _animator.gameObject.GetComponent<Animation>();

                    if (anim != null)
                    {
                        foreach (AnimationState state in anim)
                        {
                            if (state.name == "Idle")
                                _animator.Play("Idle");
                        }
                    }

                    GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                    EnemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
                    _artGO.SetActive(false);
                    _collidersGO.SetActive(false);
                    StopAllCoroutines();
                    this.transform.rotation = _initialRotation;
                }
            }
            else if (EnemyState.Equals(EnemyBasicStates.WAIT_TO_BE_DESTROYED))
            {
                Animation anim = _animator.gameObject.GetComponent<Animation>();

                if (anim != null)
                {
                    foreach (AnimationState state in anim)
                    {
                        if (state.name == "Idle")
                            _animator.Play("Idle");
                    }
                }

                // Hands the enemy to the base DestroyEnemy, then hides it, stops tweens and timers
                // and returns to SLEEPING so a later OnStart can reuse the object.
                DestroyEnemy();
                _artGO.SetActive(false);
                _collidersGO.SetActive(false);
                LeanTween.cancel(this.gameObject);
                EnemyState = EnemyBasicStates.SLEEPING;
                GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                StopAllCoroutines();
                this.transform.rotation = _initialRotation;
            }
        }

        void OnPlayShootingAnim()
        {
            _animator.Play("Boss2_Turret1_shoot");
        }

        //LIFE CYCLE
        public void OnDestroyTurret()
        {
            // Only an active turret can be destroyed this way: the shield is forced to -1 and the
            // base OnCheckShield acts on it.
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
            // A turret that is not active stops at once. If it is still opening, it is
            // unregistered and hidden, and in every non-active state the end callback runs
            // immediately.
            if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
            {
                if (enemyState.Equals(EnemyBasicStates.SLEEPING))
                {
                    GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
                    _artGO.SetActive(false);
                    _collidersGO.SetActive(false);
                }
                if (_endAction != null)
                {
                    _endAction();
                }
                return;
            }

            // An active turret stops its sweep, plays the close animation and loses its colliders
            // right away; OnUpdate finishes the stop when the animation reaches Idle.
            LeanTween.cancel(this.gameObject);
            EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
            _animator.Play(_closeAnim, -1);
            _collidersGO.SetActive(false);
        }

        /// <summary>
        /// Turns the turret by the gap between its current yaw and the angle to the player, with
        /// zero duration. For example, yaw 30 and angle 10 gives a 20 degree turn about
        /// Vector3.down.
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
        /// Collects the direct children of cannon as guns; clearing first keeps repeated calls from
        /// duplicating entries.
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
