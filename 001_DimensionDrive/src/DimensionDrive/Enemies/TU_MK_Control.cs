/*
 * Drives one static TU turret. Awake records each cannon's local position so Initialize can undo
 * recoil offsets left by earlier tweens. Initialize copies the enemy data, sets the aim flag and
 * builds BasicFire from WeaponType, so the spawner must set WeaponType first. It then registers
 * for fixed updates and goes ACTIVE with shooting effects on. Each active update may turn toward
 * the player, plays recoil and an effect flash when the weapon is not cooling down, and fires.
 */
using DimensionDrive.Enemies.Actions;
using DimensionDrive.EnemyGeneric;
using UnityEngine;
using ObdaRex;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Enemies {
    public class TU_MK_Control : EnemyControlBase, IUpdatableObject {

        private BasicFire basicFire;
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
        private GameObject[] _shootingEffect;
        [SerializeField]
        private GameObject[] _cannonsGO;
        private Vector3[] _initialCannonPos;

        public EnemyWeaponsManager.EnemyWeapons WeaponType {
            get;
            set;
        }

        void Awake() {
            // _cannonsGO must be assigned in the inspector; an empty array records nothing and
            // later loops do nothing.
            _initialCannonPos = new Vector3[_cannonsGO.Length];
            for (int i = 0; i < _cannonsGO.Length; i++) {
                _initialCannonPos[i] = _cannonsGO[i].transform.localPosition;
            }
        }

        public void Initialize(string _name, bool _isAimed, DespwanEnemyArt _onDespawnEnemy, Transform _artObj) {

            for (int i = 0; i < _cannonsGO.Length; i++) {
                // Puts back the positions captured in Awake, removing any Z offset from an
                // unfinished recoil tween.
                _cannonsGO[i].transform.localPosition = _initialCannonPos[i];
            }

            this.enemyColControl.OnDisableWeaponsDLG = OnDisableWeapons;
            InitializeArt(_name, _onDespawnEnemy, 0f, _artObj);
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
            ((TU_MK)enemyData).isAimed = _isAimed;
            DimensionDrive.Core.GameLogic.GameLogic.Instance.RegisterFixedUpdatableObject(this);
            myTransform = transform;
            // Reads WeaponType now, so changing it after Initialize has no effect on this weapon.
            basicFire = new BasicFire(WeaponType);
            EnemyState = EnemyBasicStates.ACTIVE;
            OnEnableFx();
        }
        private void OnDespawned() {
            base.OnDespawned();
            DimensionDrive.Core.GameLogic.GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            StopAllCoroutines();
            OnDisableFx();
            LeanTween.cancel(gameObject);
        }

        public void OnDisableWeapons() {
            OnDisableFx();
            basicFire = null;
        }

        public void OnBottomCollider() {
            DespawnArtDLG(artObjRef);
        }

        public override void OnUpdate(float dt) {

            switch (EnemyState) {
                case EnemyBasicStates.ACTIVE:
                    if (((TU_MK)enemyData).isAimed) {
                        Aim();
                    }
                    if (basicFire != null) {
                        if (basicFire.status != BasicFire.FIRING_STATUS.COOLING_DOWN) {
                            for (int i = 0; i < _cannonsGO.Length; i++) {
                                // Each cannon moves to local Z -2 over 0.2 seconds and ping-pongs
                                // once back, with a bounce ease.
                                LeanTween.moveLocalZ(_cannonsGO[i], -2f, 0.2f).setLoopPingPong(1).setEase(LeanTweenType.easeOutBounce);
                            }
                            // Turning the effects off and on again 0.1 seconds later makes a short
                            // flash per shot.
                            OnDisableFx();
                            StartCoroutine(new Timer(0.1f, false, OnEnableFx).Start());
                        }
                        basicFire.FireSimple(gunsList, enemyData.firingRate, 0);
                    }
                    UpdateEnemy();
                    break;
                case EnemyBasicStates.WAIT_TO_BE_DESTROYED:
                    DestroyEnemy();
                    break;
                case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
                    DespawnEnemy();                   
                    break;
            }
        }

        /// <summary>
        /// Turns the art toward the player at once (duration 0). It compares the current Y angle
        /// with AngleToPlayer and rotates by their positive difference about down or up. For
        /// example, at 30 degrees with a target of 50, it rotates 20 degrees about up.
        /// </summary>
        private void Aim() {
            float directionZ;
            float angleZ = EnemyManager.Instance.AngleToPlayer(artObjRef.gameObject);

            Vector3 leanDirection;
            if (artObjRef.gameObject.transform.rotation.eulerAngles.y > angleZ) {
                leanDirection = Vector3.down;
                directionZ = artObjRef.rotation.eulerAngles.y - angleZ;
            } else {
                leanDirection = Vector3.up;
                directionZ = angleZ - artObjRef.transform.rotation.eulerAngles.y;
            }

            LeanTween.rotateAround(artObjRef.gameObject, leanDirection, directionZ, 0);
        }

        private void OnEnableFx() {
            for (int i = 0; i < _shootingEffect.Length; i++) {
                _shootingEffect[i].SetActive(true);
            }
        }

        private void OnDisableFx() {
            for (int i = 0; i < _shootingEffect.Length; i++) {
                _shootingEffect[i].SetActive(false);
            }
        }

        /// <summary>
        /// Each direct child of cannon becomes a gun; a cannon with no children yields an empty
        /// list.
        /// </summary>
        public override void BuildWeapons() {
            gunsList.Clear();
            foreach (Transform gun in cannon.transform) {
                gunsList.Add(gun.gameObject);
            }          
        }
    }

}
