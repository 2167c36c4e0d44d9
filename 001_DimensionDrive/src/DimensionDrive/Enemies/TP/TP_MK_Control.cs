/*
 * Drives one TP turret. Initialize stores the data, parents the object to the spawner's attach
 * target, and registers for fixed updates. It starts the turret SLEEPING and schedules
 * OnEnableTurret after data.timeDelay. That call sets ACTIVE and builds the weapon. Each active
 * update fires through BasicFire and schedules the shoot animation. OnDisableWeapons and
 * OnDespawned stop that cycle.
 */
using UnityEngine;
using DimensionDrive.Enemies.Actions;
using ObdaRex;
using DimensionDrive.EnemyGeneric;


namespace DimensionDrive.Enemies.TP {
    public class TP_MK_Control : EnemyControlBase {

        [SerializeField]
        private EnemyCollisionControl enemyColControl;
        public EnemyCollisionControl EnemyColControl {
            get {
                return enemyColControl;
            }

            set {
                enemyColControl = value;
            }
        }

        [SerializeField]
        private Animator _animator;
        private BasicFire basicFire;
        private EnemySpawnerBase.spawnerTypes _type;
        private TP_MK_Control_Data _data;

        void Awake() {
            // The action manager is created once here; Initialize never replaces it.
            actionManager = EnemyActionManager.create();
            meshFlashController = null;
        }

        public void Initialize(string name, DespwanEnemyArt _onDespawnEnemy, EnemySpawnerBase.spawnerTypes type, TP_MK_Control_Data data, Transform artTransform, GameObject parent = null) {
            _data = data;
            _type = type;
            InitializeArt(name, _onDespawnEnemy, 0f, artTransform);
            enemyColControl.OnDisableWeaponsDLG = OnDisableWeapons;
            transform.parent = parent == null ? null : parent.transform;
            // This instance works on the ShallowCopy result rather than on the object the data
            // manager holds.
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(name).ShallowCopy();
            // Clears any tween left on this object before OnSetUpWeapon may add a new ping-pong
            // rotation.
            LeanTween.cancel(gameObject);
            DimensionDrive.Core.GameLogic.GameLogic.Instance.RegisterFixedUpdatableObject(this);
            
            // With fiireRate 1.0 the shoot animation plays after 0.8 seconds.
            StartCoroutine(new Timer(_data.fiireRate - 0.2f, false, OnEnableFx).Start());

            // OnUpdate has no SLEEPING case, so the turret does nothing until OnEnableTurret
            // switches it to ACTIVE.
            EnemyState = EnemyBasicStates.SLEEPING;
            StartCoroutine(new Timer(data.timeDelay, false, OnEnableTurret).Start());//enableTurret
        }

        /// <summary>
        /// A null basicFire makes OnUpdate return before firing. StopAllCoroutines also drops
        /// pending OnEnableFx and OnEnableTurret timers, so a turret still SLEEPING stays SLEEPING.
        /// </summary>
        public void OnDisableWeapons() {
            basicFire = null;
            StopAllCoroutines();
        }

        public void OnBottomCollider() {
            DespawnArtDLG(artObjRef);
        }

        private void OnSetUpWeapon() {
            // An angle of 0 means no sway; otherwise it rotates by angle about local up over time
            // seconds, back and forth.
            if (_data.angle != 0) {
                LeanTween.rotateAroundLocal(gameObject, Vector3.up, _data.angle, _data.time).setLoopPingPong();
            }
            // MK3 turrets fire PulseBullet1; every other type fires PulseBullet0.
            if (_type == EnemySpawnerBase.spawnerTypes.MK3) {
                basicFire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.PulseBullet1);
            } else {
                basicFire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.PulseBullet0);
            }

        }

        private void OnDespawned() {
            base.OnDespawned();

            DimensionDrive.Core.GameLogic.GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }

        public override void OnUpdate(float dt) {
            switch (EnemyState) {

                case EnemyBasicStates.ACTIVE:
                    UpdateEnemy();
                    // UpdateEnemy has already run, so a disabled turret still updates but never
                    // fires.
                    if (basicFire == null)
                        return;
                    // Each active update that finds the weapon not cooling down schedules another
                    // shoot animation fiireRate - 0.2 seconds ahead.
                    if (basicFire.status != BasicFire.FIRING_STATUS.COOLING_DOWN) {
                        StartCoroutine(new Timer(_data.fiireRate - 0.2f, false, OnEnableFx).Start());
                    }
                    basicFire.FireSimple(gunsList, _data.fiireRate, 0);
                    break;
                case EnemyBasicStates.WAIT_TO_BE_DESTROYED:                    
                    DestroyEnemy();
                    break;
                case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
                    DespawnEnemy();                   
                    break;
            }
        }

        private void OnEnableFx() {
            _animator.Play("TP_MK_shoot");
        }

        private void OnEnableTurret() {
            EnemyState = EnemyBasicStates.ACTIVE;
            OnSetUpWeapon();
        }

        /// <summary>
        /// The cannon object itself is the only gun.
        /// </summary>
        public override void BuildWeapons() {
            gunsList.Clear();
            gunsList.Add(cannon);
        }
    }
}
