/*
 * Drives a turret enemy that sleeps for a delay after Initialize, then builds its weapon and fires
 * from OnUpdate. Initialize resets per-spawn state, registers with GameLogic for fixed updates,
 * shows the shooting effect, and sets SLEEPING. A timer then calls OnEnableTurret, which hides the
 * effect, sets ACTIVE, and picks the weapon by spawner type. MK2 turrets fire repeated shots paced
 * by fiireRate, while every other type fires one laser and keeps its Transform so OnDespawned can
 * return it.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Enemies;
using DimensionDrive.EnemyGeneric;
using UnityEngine;

namespace DimensionDrive.Enemies.Control
{
    [System.Serializable]
    public class TL_MK_Data : EnemyDataBase
    {
        /// <summary>
        /// Passes everything to EnemyDataBase, which picks the config row from the MK1 or MK2 tag
        /// in _name.
        /// </summary>
        public TL_MK_Data(EnemyData _data, string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(_data, _name, _conf)
        { }
    }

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

    public class TL_MK_Control : EnemyControlBase
    {
        [SerializeField]
        private EnemyCollisionControl enemyColControl;

        public EnemyCollisionControl EnemyColControl { get => enemyColControl; set => enemyColControl = value; }

        [SerializeField]
        private GameObject _shootingEffect;

        private BasicFire basicFire;
        /// <summary>
        /// Set once the laser has fired, so non-MK2 turrets fire only once per Initialize.
        /// </summary>
        private bool isFired;
        private EnemySpawnerBase.spawnerTypes _type;
        private TL_MK_Control_Data _data;
        /// <summary>
        /// Holds the shot returned by FireLaser, so that OnDespawned can hand it back to
        /// EnemyWeaponsManager.
        /// </summary>
        private Transform _laserTransform;

        private void Awake()
        {
            actionManager = Enemies.Actions.EnemyActionManager.create();
            meshFlashController = null;
        }

        public void Initialize(string name, DespwanEnemyArt _onDespawnEnemy, EnemySpawnerBase.spawnerTypes type, TL_MK_Control_Data data, Transform artTransform, GameObject parent = null)
        {
            _data = data;
            _type = type;
            InitializeArt(name, _onDespawnEnemy, 0, artTransform);
            // With no parent given, the turret is detached to the scene root.
            transform.parent = parent == null ? null : parent.transform;
            // Clearing these lets a reused turret fire a new laser.
            isFired = false;
            _laserTransform = null;
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(name).ShallowCopy();
            // Stops any sweep tween left on this object before OnSetUpWeapon can add a new one.
            LeanTween.cancel(gameObject);
            DimensionDrive.Core.GameLogic.GameLogic.Instance.RegisterFixedUpdatableObject(this);
            OnEnableFx();
            // SLEEPING keeps OnUpdate from firing until OnEnableTurret builds basicFire and sets
            // ACTIVE in the same call.
            EnemyState = EnemyBasicStates.SLEEPING;
            // After data.timeDelay, OnEnableTurret wakes the turret. Until then, the effect turned
            // on above stays visible.
            StartCoroutine(new ObdaRex.Timer(data.timeDelay, false, OnEnableTurret).Start());
        }

        public void OnBottomCollider()
        {
            // A timer of length 5 delays the despawn, and the art object then goes back through
            // DespawnArtDLG.
            StartCoroutine(new ObdaRex.Timer(5, false, OnDespawnLT).Start());
        }

        void OnDespawnLT()
        {
            DespawnArtDLG.Invoke(artObjRef);
        }

        private void OnSetUpWeapon()
        {
            // A zero angle leaves the turret still. Any other angle makes LeanTween swing it by
            // that angle about its local up axis over time, and back again, in a loop.
            if (_data.angle != 0)
                LeanTween.rotateAroundLocal(gameObject, Vector3.up, _data.angle, _data.time).setLoopPingPong();

            // MK1 gets LaserThin0, the only type with a fire sound in BasicFire. MK2 gets
            // LaserThin1, and any other spawner type gets LaserMedium.
            if (_type == EnemySpawnerBase.spawnerTypes.MK1)
            {
                basicFire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.LaserThin0);
            }
            else if (_type == EnemySpawnerBase.spawnerTypes.MK2)
            {
                basicFire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.LaserThin1);
            }
            else
            {
                basicFire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.LaserMedium);
            }
        }

        void OnDespawned()
        {
            if (_laserTransform != null)
            {
                // The shot is returned under basicFire's WeaponType, which is the type it was
                // fired with.
                EnemyWeaponsManager.Instance.DespawnEnemyWeapon(_laserTransform, basicFire.WeaponType);
            }
            base.OnDespawned();
            DimensionDrive.Core.GameLogic.GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            LeanTween.cancel(gameObject);
            StopAllCoroutines();
            OnDisableFx();
        }


        public override void OnUpdate(float dt)
        {
            switch (EnemyState)
            {
                case EnemyBasicStates.ACTIVE:
                    // Non-MK2 turrets fire their laser on the first ACTIVE update and afterwards
                    // only keep hold of it.
                    if (_type != EnemySpawnerBase.spawnerTypes.MK2)
                    {
                        if (!isFired)
                        {
                            _laserTransform = basicFire.FireLaser(cannon);
                            isFired = true;
                        }
                    }
                    else
                    {
                        // When the weapon is ready, the effect is turned off and back on after
                        // 0.2, marking each MK2 shot.
                        if (basicFire.status != BasicFire.FIRING_STATUS.COOLING_DOWN)
                        {
                            OnDisableFx();
                            StartCoroutine(new ObdaRex.Timer(0.2f, false, OnEnableFx).Start());
                        }
                        // Returns at once during cool-down. Otherwise it fires every gun in
                        // gunsList, which BuildWeapons fills, and starts a cool-down of fiireRate.
                        basicFire.FireSimple(gunsList, _data.fiireRate);
                    }

                    UpdateEnemy();
                    break;
                // States not listed here, such as SLEEPING, do nothing on update.
                case EnemyBasicStates.WAIT_TO_BE_DESTROYED:
                    DestroyEnemy();
                    break;
                case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
                    DespawnEnemy();
                    break;
            }
        }

        private void OnEnableFx()
        {
            _shootingEffect.SetActive(true);
        }

        void OnDisableFx()
        {
            _shootingEffect.SetActive(false);
        }

        void OnEnableTurret()
        {
            // Hides the effect that was shown during the delay.
            OnDisableFx();
            EnemyState = EnemyBasicStates.ACTIVE;
            OnSetUpWeapon();
        }

        public override void BuildWeapons()
        {
            // Clearing first means the list holds only the cannon, however often this runs.
            gunsList.Clear();
            gunsList.Add(cannon);
        }
    }
}
