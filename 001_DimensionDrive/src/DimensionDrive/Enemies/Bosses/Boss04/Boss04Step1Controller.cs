/*
 * Runs one half of a two-sided boss whose two halves share a single shield. The half that holds
 * _otherSideController drives the attack rounds: it picks a random attack index, both halves build
 * that index from their own attack files, and the index's parity decides which half opens its
 * core. While the driving half's core is open its own collider takes hits; while it is closed, the
 * partner's collider takes them. Either way the hits go to the driving half's OnPlayerBuellets,
 * which copies the shield value to the partner and kills both halves once it falls below zero. The
 * spawner trigger starts the loop, and OnInitializeBase, which also runs on player death, restores
 * the pose, the shield and the shield pieces.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.SFX;
using DimensionDrive.Weapons.Player;
using System.Collections;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;
namespace DimensionDrive.Enemies.Bosses.Boss04
{
    public class Boss04Step1Controller : TAGameObject, IResetableObject,IInitializableObject
    {
        [SerializeField]
        private Boss04Step1Spawner _bossSpawner = null;

        [SerializeField]
        private Boss04Step1Controller _otherSideController = null;

        [SerializeField]
        private float _transformShield = 0.0f;

        /// <summary>
        /// Remaining shield. On the partner half, CurrentShield overwrites it after every hit on
        /// the driving half.
        /// </summary>
        private float _currentShield = 0.0f;

        [SerializeField]
        private TextAsset[] _attacksFiles = null;

        [SerializeField]
        private EnemyCollisionControl _enemyColControl = null;

        [SerializeField]
        private GameObject[] _shieldElements = null;

        [SerializeField]
        private GameObject[] _explosions = null;

        [SerializeField]
        private GameObject _energyBar = null;

        /// <summary>
        /// Created in Awake from the boss health bar prefab. Its parent object is shown only while
        /// this core is open.
        /// </summary>
        private EnemyHealhBarController _lifeBarController = null;

        #region components

        private Vector3 _originalPos = Vector3.zero;

        private Quaternion _originalRot = Quaternion.identity;

        /// <summary>
        /// True while the shield pieces cover the core. Meshes flash on hits only while it is
        /// false.
        /// </summary>
        private bool isCoreClosed = false;

        private EnemyActionManager _actionManager = null;

        /// <summary>
        /// Indices kept out of the next random pick. The list is cleared when its count equals the
        /// number of attack files, so the pick below can always end.
        /// </summary>
        private List<int> _playedAttacks = null;

        private MeshFlashController[] _meshFlashControllers = null;

        #endregion

        #region gets and sets

        /// <summary>
        /// Only the setter is public, so the partner can overwrite this value but cannot read it
        /// through the property.
        /// </summary>
        public float CurrentShield {
            private get { return _currentShield; } 
            set { _currentShield = value; }
        }
        #endregion
        private void Awake()
        {
            isActive = false;

            _originalPos = transform.position;
            _originalRot = transform.rotation;

            // The health bar has to exist before OnInitializeBase below, which hides it and sets
            // its maximum.
            var healthbar = Instantiate(EnemyManager.Instance.HealtBarBossPrefab);
            healthbar.transform.parent = _energyBar.transform;
            healthbar.transform.localScale = Vector3.one;
            healthbar.transform.localPosition = Vector3.zero;
            healthbar.transform.localRotation = Quaternion.identity;
            _lifeBarController = healthbar.GetComponentInChildren<EnemyHealhBarController>();

            OnInitializeBase();

            _enemyColControl.OnPlyerCollisionDLG = OnPlayerCollision;

            _meshFlashControllers = gameObject.GetComponentsInChildren<MeshFlashController>();

            // The spawner trigger, not Start, begins the attack loop.
            _bossSpawner.OnSpawnBoss = OnStartBoss;
        }
        private void Start()
        {
            GameLogic.Instance.RegisterResetableObject(this);
            GameLogic.Instance.RegisterInitializableObject(this);
        }
        #region public methods
        public void OnPlayerDied()
        {
            OnInitializeBase();
        }
        
        public void OnInitializeBase()
        {
            if (_actionManager != null)
            {
                _actionManager.OnManagerReset();
                _actionManager.OnCancelAllActions();
            }
            isActive = false;
            // Stops any pending core or death coroutine so none of them completes after a reset.
            // The SetActive(true) that follows undoes the deactivation at the end of the death
            // sequence.
            StopAllCoroutines();
            gameObject.SetActive(true);

            _currentShield = _transformShield;
            transform.position = _originalPos;
            transform.rotation = _originalRot;

            isCoreClosed = true;

            for (int i = 0; i < _shieldElements.Length; i++)
            {
                _shieldElements[i].SetActive(true);
            }
            _lifeBarController.transform.parent.gameObject.SetActive(false);

            // With _transformShield at 500, for example, the bar shows full and empties as the
            // shield drops toward 0.
            _lifeBarController.TotalLife = _transformShield;
            _lifeBarController.UpdateBar(_currentShield);

            _playedAttacks = new List<int>();


        }

        private void OnStartBoss()
        {
            isActive = true;
            // Schedules the first round by running a Timer coroutine built from 2.0f and
            // OnNextAttack.
            StartCoroutine(new Timer(2.0f, false, OnNextAttack).Start());
        }

        private void OnNextAttack()
        {
            // Only the half with a partner reference picks attacks, and nothing happens until the
            // spawner has set isActive.
            if (_otherSideController == null || isActive == false)
            {
                return;
            }

            if (_playedAttacks.Count == _attacksFiles.Length)
            {
                _playedAttacks = new List<int>();
            }

            // Integer Random.Range excludes its upper bound, so 4 attack files give an index from
            // 0 to 3.
            int attackNum = UnityEngine.Random.Range(0, _attacksFiles.Length);
            while (_playedAttacks.Contains(attackNum))
            {
                attackNum = UnityEngine.Random.Range(0, _attacksFiles.Length);
            }

            // Both halves build the same index, so position N in each half's _attacksFiles forms
            // one round.
            OnBuildNextAttack(attackNum);

            if (_otherSideController != null)
            {
                _otherSideController.OnBuildNextAttack(attackNum);
            }
        }

        public void OnBuildNextAttack(int attackNum)
        {
            // A fresh manager is made each round, and the builder wires each action's completion
            // to it.
            _actionManager = EnemyActionManager.create();
            string attackAsset = _attacksFiles[attackNum].text;
            Dictionary<int, List<EnemyAction>> actionsLists = EnemyActionBuilder.BuildActionListFromJson(attackAsset,
                                                                                                    gameObject,
                                                                                                    _actionManager.OnActionFinished);
            _actionManager.ActionsList = actionsLists;
            _actionManager.OnManagerStart();


            if (_otherSideController != null)
            {
                // Only the driving half's finished round starts the next one. The partner's
                // manager has no follow-up when it finishes.
                _actionManager.OnManagerFinished = OnNextAttack;

                // Parity splits the work: on the driving half an even index opens the core and an
                // odd one closes it, and the partner does the opposite. Index 2, for example,
                // opens the driving core and closes the partner's, so one core is open per round.
                if (attackNum % 2 == 0)
                {
                    OnOpenCore();
                }
                else
                {
                    OnCloseCore();

                }

            }
            else
            {
                if (attackNum % 2 == 0)
                {
                    OnCloseCore();
                }
                else
                {
                    OnOpenCore();
                }

            }

        }


        public void OnPlayerBuellets()
        {
            _currentShield -= PlayerWeaponManager.Instance.WeaponDamage;

            // Keeps the partner's shield, and so its bar, equal to the driving half's value.
            _otherSideController.CurrentShield = _currentShield;


            OnUpdateBar();
            _otherSideController.OnUpdateBar();

            // The test is strictly below zero: with 100 shield and 100 damage the shield reaches 0
            // and survives, and the next hit kills.
            if (_currentShield < 0.0f)
            {
                OnDie();

                if (_otherSideController != null)
                {
                    _otherSideController.OnDie();
                }
            }
        }

        public void OnUpdateBar()
        {
            _lifeBarController.UpdateBar(_currentShield);

            if (isCoreClosed == false)
            {
                for (int i = 0; i < _meshFlashControllers.Length; i++)
                {
                    _meshFlashControllers[i].OnStartFlash();
                }
            }
        }

        private void OnPlayerCollision(int playerNum)
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_COL_ENV, playerNum.ToString()));
        }


        /// <summary>
        /// Lets the driving half put its hit handler on this half's collider, or null to make this
        /// half ignore bullets.
        /// </summary>
        public void SetPlayerBullets(System.Action playerBullets)
        {
            _enemyColControl.OnPlayerBulletsDLG = playerBullets;
        }

        #endregion

        #region Death
        public void OnDie()
        {
            // Cancels the running attack so no actions continue during the explosions.
            if (_actionManager != null)
            {
                _actionManager.OnCancelAllActions();
            }
            StartCoroutine(OnDieAction());
        }

        private IEnumerator OnDieAction()
        {
            float waitTimeSmall = 0.1f;
            float waitTimeBig = 0.5f;
            // Small blasts go at every explosion point except the last. With 4 points that is 3
            // small blasts 0.1 s apart, a 0.5 s pause, then the big blast at the last point.
            for (int i = 0; i < _explosions.Length - 1; i++)
            {
                CameraManager.Instance.AddSEnemyExplosionShake();
                DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Small);
                ExplosionsManager.Instance.AddSmallExplosion(_explosions[i].transform.position, Quaternion.identity);
                yield return new WaitForSeconds(waitTimeSmall);
            }

            yield return new WaitForSeconds(waitTimeBig);

            CameraManager.Instance.AddBEnemyExplosionShake();
            DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
            ExplosionsManager.Instance.AddBigExplosion(_explosions[_explosions.Length - 1].transform.position, Quaternion.identity);
            // Deactivating halts this object's coroutines only at their next yield, so the camera
            // call below still runs.
            gameObject.SetActive(false);

            CameraManager.Instance.ChangeCamSpeed(CameraManager.CAMERAS.ALL, 1.0f);
        }

        #endregion

        #region core
        private void OnOpenCore()
        {
            StartCoroutine(OpenCoreAction());
        }

        private IEnumerator OpenCoreAction()
        {
            float waitTime = 0.05f;
            // Hides the pieces from last to first, 0.05 s apart, so 5 pieces take about 0.25 s
            // before the core counts as open.
            for (int i = _shieldElements.Length - 1; i >= 0; i--)
            {
                _shieldElements[i].SetActive(false);
                yield return new WaitForSeconds(waitTime);
            }

            _lifeBarController.transform.parent.gameObject.SetActive(true);
            isCoreClosed = false;

            // The driving half takes bullets on its own collider while open and stops the
            // partner's collider from taking them.
            if (_otherSideController != null)
            {
                _enemyColControl.OnPlayerBulletsDLG = OnPlayerBuellets;
                _otherSideController.SetPlayerBullets(null);
            }


        }

        private void OnCloseCore()
        {
            StartCoroutine(CloseCoreAction());
        }

        private IEnumerator CloseCoreAction()
        {
            float waitTime = 0.05f;

            // Reappears in the opposite order. isCoreClosed stays false until every piece is
            // shown.
            for (int i = 0; i < _shieldElements.Length; i++)
            {
                _shieldElements[i].SetActive(true);
                yield return new WaitForSeconds(waitTime);
            }

            _lifeBarController.transform.parent.gameObject.SetActive(false);
            isCoreClosed = true;

            if (_otherSideController != null)
            {
                // While closed, the driving half's hit handler moves to the partner's collider.
                _enemyColControl.OnPlayerBulletsDLG = null;

                _otherSideController.SetPlayerBullets(OnPlayerBuellets);
            }


        }
        #endregion
    }
}
