using UnityEngine;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Enemies.Control
{
    public class AT_MK_Control : EnemyControlBase
    {
        [SerializeField]
        private EnemyCollisionControl enemyColControl;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private GameObject _trailsGO;

        [SerializeField]
        private GameObject[] _reseteableObjects;
        private Vector3[] _originalPositions;
        private Quaternion[] _originalRotations;

        public EnemyCollisionControl EnemyColControl { get => enemyColControl; set => enemyColControl = value; }

        /// <summary>
        /// Stores the starting local poses once, so each spawn and despawn can restore the animated
        /// parts.
        /// </summary>
        private void Awake()
        {
            // Both arrays are the same length as _reseteableObjects, and the restore loops use
            // them by that shared index.
            _originalPositions = new Vector3[_reseteableObjects.Length];
            _originalRotations = new Quaternion[_reseteableObjects.Length];
            for (int i = 0; i < _reseteableObjects.Length; i++)
            {
                _originalPositions[i] = _reseteableObjects[i].transform.localPosition;
                _originalRotations[i] = _reseteableObjects[i].transform.localRotation;
            }
        }

        public void Initialize(string _name, DespwanEnemyArt _onDespawnEnemy, Transform artTransform)
        {
            InitializeArt(_name, _onDespawnEnemy, 0, artTransform);
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
            EnemyState = EnemyBasicStates.ACTIVE;
            actionManager.OnManagerFinished = OnFininshActions;
            actionManager.EnableEnemyManager();
            actionManager.OnManagerStart();
        }

        /// <summary>
        /// Idle is played before the base OnSpawned runs, so whatever the base does starts from the
        /// rest pose.
        /// </summary>
        private void OnSpawned()
        {
            _animator.Play("Idle");
            base.OnSpawned();
            for (int i = 0; i < _reseteableObjects.Length; i++)
            {
                _reseteableObjects[i].transform.localPosition = _originalPositions[i];
                _reseteableObjects[i].transform.localRotation = _originalRotations[i];
            }
        }

        private void OnDespawned()
        {
            // Trails are turned back on here so the next spawn starts with them showing.
            if (_trailsGO != null)
                _trailsGO.SetActive(true);
            _animator.Play("Idle");
            base.OnDespawned();
            actionManager.OnCancelAllActions();
            actionManager.DisableEnemyManager();
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            LeanTween.cancel(gameObject);
            StopAllCoroutines();

            // The root is moved to the origin before its parts are restored. The parts use local
            // poses, so this order makes no difference to them.
            transform.rotation = Quaternion.identity;
            transform.position = Vector3.zero;

            // The poses were recorded in local space, so the parts go back to where they were
            // relative to the root at Awake whatever the root's pose is.
            for (int i = 0; i < _reseteableObjects.Length; i++)
            {
                _reseteableObjects[i].transform.localPosition = _originalPositions[i];
                _reseteableObjects[i].transform.localRotation = _originalRotations[i];
            }
        }

        public override void BuildWeapons()
        {
        }
    }
}
