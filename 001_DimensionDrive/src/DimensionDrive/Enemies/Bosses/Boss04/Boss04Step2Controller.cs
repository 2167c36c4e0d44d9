/*
 * Runs the two halves of the final boss form as a state machine over one Boss04Data object. The
 * half holding _otherSideController creates it on every reset and hands it to its partner, so both
 * halves share the shield, the status and the attack choice. The spawner plays the appearance
 * clip, and Update polls the Animator until it reaches Idle; the driving half then starts attack
 * rounds, moving from STEP1 to STEP3 as the shield falls below each TransformData threshold. Core
 * open and close events drive Boss04Step2CoreController, and hits count only while that core is
 * open. Below zero shield, the driving half runs both death sequences and then raises the kill and
 * score events.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.SFX;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Weapons.Player;
using System;
using System.Collections;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;


namespace DimensionDrive.Enemies.Bosses.Boss04
{
    /// <summary>
    /// Passed by reference between the two halves, so a hit on either half lowers the same
    /// currentTrShield.
    /// </summary>
    public class Boss04Data
    {
        public enum BOSS_STEPS
        {
            WAITING,
            OPENING,
            STEP1,
            STEP2,
            STEP3,
            DIED,
            DYING,
            DYING_ENDED
        }

        /// <summary>
        /// The total is used as the bar's maximum, and currentTrShield is the remaining pool for
        /// all three steps.
        /// </summary>
        public float currentTrTotalShield = 0;
        public float currentTrShield = 0;
        /// <summary>
        /// Index into the current step's attack list. OnNextAttack sets it, and both halves read it
        /// when building.
        /// </summary>
        public int currentAtack = 0;
        public int currentTransform = 0;
        public BOSS_STEPS _bossStatus = BOSS_STEPS.WAITING;
        public int points = 500000;
    }
    public class Boss04Step2Controller : TAGameObject, IResetableObject,IInitializableObject
    {
        [SerializeField]
        Animator _animator = null;

        [SerializeField]
        Boss04Step2Controller _otherSideController = null;

        [SerializeField]
        Boss04Step2AnimController _animationController = null;

        [SerializeField]
        Boss04Step2CoreController _coreController = null;
        
        /// <summary>
        /// Only element 0 receives bullet hits. Every element reports player collisions.
        /// </summary>
        [SerializeField]
        EnemyCollisionControl[] _enemyColControl = null;

        [SerializeField]
        GameObject[] _explosions = null;

        [SerializeField]
        Boss04Step2CannonsController[] _cannonsControllers = null;

        [SerializeField]
        MeshFlashController[] _meshFlashControllers = null;

        [SerializeField]
        Boss04Step1Spawner _bossSpawner = null;

        [SerializeField]
        GameObject _energyBar = null;
        private EnemyHealhBarController _lifeBarController = null;

        [SerializeField]
        GameObject _artGO = null;

        [SerializeField]
        GameObject[] _bossFlor = null;

        [SerializeField]
        GameObject _animatorGO = null;

        /// <summary>
        /// One entry per step. Reaching STEP3 reads the entry at index 2.
        /// </summary>
        [SerializeField]
        TransformData[] _transformsData = null;

        #region components



        EnemyActionManager _actionManager = null;

        List<int> _playedAttacks = null;

        public Boss04Data _bossData;
        #endregion

        private void Awake()
        {
            var healthbar = Instantiate(EnemyManager.Instance.HealtBarBossPrefab);
            healthbar.transform.parent = _energyBar.transform;
            healthbar.transform.localScale = Vector3.one;
            healthbar.transform.localPosition = Vector3.zero;
            healthbar.transform.localRotation = Quaternion.identity;
            _lifeBarController = healthbar.GetComponentInChildren<EnemyHealhBarController>();

            _meshFlashControllers = gameObject.GetComponentsInChildren<MeshFlashController>();

            _animationController.OnAnimationFram = OnAnimationIsEnding;

            // Both halves listen to all four events, and OnOpenCore and OnCloseCore decide which
            // half reacts.
            EventManager.Instance.AddEventListener(Globals.BOSS_04_OPEN_COREL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BOSS_04_CLOSE_COREL, OnEvent);

            EventManager.Instance.AddEventListener(Globals.BOSS_04_OPEN_CORER, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BOSS_04_CLOSE_CORER, OnEvent);

            _enemyColControl[0].OnPlayerBulletsDLG = OnPlayerBuellets;
            for (int i = 0; i < _enemyColControl.Length; i++)
            {
                _enemyColControl[i].OnPlyerCollisionDLG = OnPlayerCollision;
            }

            _bossSpawner.OnSpawnBoss = OnStartBoss;

         
        }
        private void Start()
        {
            GameLogic.Instance.RegisterResetableObject(this);
            GameLogic.Instance.RegisterInitializableObject(this);

            // Start runs the reset, so the health bar made in Awake already exists when it is
            // hidden.
            OnInitializeBase();

        }
        #region public methods
        public void OnPlayerDied()
        {
            OnInitializeBase();
        }

        
        public void OnInitializeBase()
        {
            if (_otherSideController != null)
            {
                // Only the driving half owns the floor pieces. OnAnimationIsEnding hides them and
                // this puts them back.
                for (int i = 0; i < _bossFlor.Length; i++)
                {
                    _bossFlor[i].SetActive(true);

                }
            }
                isActive = false;
            // Stopping coroutines keeps a running death sequence from setting DYING_ENDED after a
            // reset.
            StopAllCoroutines();
           


            if (_actionManager != null)
            {
                _actionManager.OnCancelAllActions();

            }
            gameObject.SetActive(true);


            if (_animator != null && _animator.transform != null)
            {
                _animator.transform.gameObject.SetActive(false);

            }

            if (_otherSideController != null)
            {

                // Each reset replaces the object instead of editing it, so the partner has to be
                // given the new instance as well for the halves to stay shared.
                _bossData = new Boss04Data()
                {
                    currentAtack = 0,
                    currentTrShield = 1000.0f,
                    currentTrTotalShield = 1000.0f,
                    points = 700000,
                    _bossStatus = Boss04Data.BOSS_STEPS.WAITING,
                    currentTransform = 0

                };
                _otherSideController._bossData = _bossData;
            }
            
            if (_lifeBarController != null)
            {
                _lifeBarController.transform.parent.gameObject.SetActive(false);

            }
            _playedAttacks = new List<int>();


            _artGO.SetActive(false);

            for (int i = 0; i < _cannonsControllers.Length; i++)
            {
                _cannonsControllers[i].OnResetCannons();
            }
        }

        private void Update()
        {
            // Updates every frame from the shared shield, so both halves' bars stay equal.
            OnUpdateBar();

            switch(_bossData._bossStatus)
            {
                case(Boss04Data.BOSS_STEPS.OPENING):
                    {
                        OnOpening();
                        break;
                    }
                // Nothing to do while the death coroutines run. The driving half's coroutine moves
                // the status on to DYING_ENDED.
                case (Boss04Data.BOSS_STEPS.DYING):
                    {
                        break;
                    }
                case (Boss04Data.BOSS_STEPS.STEP1):
                    {
                        // Either half may flag DIED, because both watch the same shield. A shield
                        // of -5 during STEP2, for example, gives DIED on the next frame.
                        _animator.transform.gameObject.SetActive(false);
                        if (_bossData.currentTrShield < 0)
                        {
                            _bossData._bossStatus = Boss04Data.BOSS_STEPS.DIED;
                        }
                        break;
                    }
                case (Boss04Data.BOSS_STEPS.STEP2):
                    {
                        _animator.transform.gameObject.SetActive(false);
                        if (_bossData.currentTrShield < 0)
                        {
                            _bossData._bossStatus = Boss04Data.BOSS_STEPS.DIED;
                        }
                        break;
                    }
                case (Boss04Data.BOSS_STEPS.STEP3):
                    {
                        _animator.transform.gameObject.SetActive(false);


                        if (_bossData.currentTrShield < 0.0f)
                        {
                            _bossData._bossStatus = Boss04Data.BOSS_STEPS.DIED;
                        }
                        break;
                    }
                case (Boss04Data.BOSS_STEPS.DIED):
                    {
                        // Only the driving half handles DIED, so each death sequence starts once,
                        // and DYING keeps it from restarting on the next frame.
                        if (_otherSideController == null)
                            break;

                        OnCancelAllActions();
                        _otherSideController.OnCancelAllActions();

                        OnDie();
                        _otherSideController.OnDie();

                        _bossData._bossStatus = Boss04Data.BOSS_STEPS.DYING;
                        break;
                    }
                case (Boss04Data.BOSS_STEPS.DYING_ENDED):
                    {
                        if (_otherSideController != null)
                        {
                            // OnDied resets the status to WAITING, so the kill events fire only
                            // once.
                            OnDied();
                        }
                            break;
                    }


            }

        }

        public void OnCancelAllActions()
        {
            if (_actionManager != null)
            {
                _actionManager.OnCancelAllActions();
                _actionManager.OnManagerReset();
            }
        }
        #endregion
        #region core
        private void OnEvent(ObdaRex.EventType evt)
        {
            // L events call with true and R events with false. The two ifs are checked
            // independently.
            if (evt.type == Globals.BOSS_04_OPEN_COREL)
            {
                OnOpenCore(true);
            }
            else if (evt.type == Globals.BOSS_04_CLOSE_COREL)
            {
                OnCloseCore(true);
            }


            if (evt.type == Globals.BOSS_04_OPEN_CORER)
            {
                OnOpenCore(false);
            }
            else if (evt.type == Globals.BOSS_04_CLOSE_CORER)
            {
                OnCloseCore(false);
            }


        }

        private void OnOpenCore(bool isLeft)
        {
            // True reaches only the driving half and false only the partner, so OPEN_CORER, for
            // example, opens just the partner's core and its bar.
            if (isLeft && _otherSideController != null)
            {
                _coreController.OnOpenCore();
                _lifeBarController.transform.parent.gameObject.SetActive(true);
            }
            else if(!isLeft && _otherSideController == null)
            {
                _coreController.OnOpenCore();
                _lifeBarController.transform.parent.gameObject.SetActive(true);
            }
        }

        private void OnCloseCore(bool isLeft)
        {
            if (isLeft && _otherSideController != null)
            {
                _lifeBarController.transform.parent.gameObject.SetActive(false);
                _coreController.OnCloseCore();
            }
            else if (!isLeft && _otherSideController == null)
            {
                _lifeBarController.transform.parent.gameObject.SetActive(false);
                _coreController.OnCloseCore();
            }
        }
        #endregion

        #region Death
        private void OnDied()
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY, string.Empty));

            if (_otherSideController == null)
                return;


            // Awards the points set on reset, for example 700000, and then falls back to WAITING,
            // where Update does nothing.
            EventManager.Instance.RaiseEvent(new EventEnemyDie(Globals.ENEMY_DESTROYED, _bossData.points));

            _bossData._bossStatus =  Boss04Data.BOSS_STEPS.WAITING;


        }

        /// <summary>
        /// Runs through Boss04Step2AnimController's OnAnimationFram. It reveals the boss art and,
        /// on the driving half, hides the floor pieces.
        /// </summary>
        private void OnAnimationIsEnding()
        {
            _artGO.SetActive(true);
            if (_otherSideController != null)
            {
                for (int i = 0; i < _bossFlor.Length; i++)
                {
                    _bossFlor[i].SetActive(false);

                }
            }
        }
        

        private void OnOpening()
        {
            if (_otherSideController == null)
                return;

            // isActive is set once FinallBossAppear has been seen, so an Idle state before the
            // clip takes over cannot start attacks. The first OnNextAttack still runs during
            // OPENING, so it cannot change step.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && isActive == true)
            {
                OnNextAttack();
                _animatorGO.SetActive(false);
                _bossData._bossStatus = Boss04Data.BOSS_STEPS.STEP1;
            }
            else if(_animator.GetCurrentAnimatorStateInfo(0).IsName("FinallBossAppear"))
            {
                isActive = true;
            }
        }

        private void OnStartBoss()
        {
            _lifeBarController.transform.parent.gameObject.SetActive(false);

            _lifeBarController.TotalLife = _bossData.currentTrTotalShield;

            _artGO.SetActive(false);

            _animator.transform.gameObject.SetActive(true);
            _animatorGO.transform.parent.gameObject.SetActive(true);
            _animator.Play("FinallBossAppear");



            _bossData._bossStatus = Boss04Data.BOSS_STEPS.OPENING;


            
        }
        private void OnNextAttack()
        {
            if (_otherSideController == null)
            {
                return;
            }

            // Stops both halves' current attacks before the next attack is chosen.
            OnCancelAllActions();
            _otherSideController.OnCancelAllActions();

            // With thresholds of 600 and 300 and a shield of 550 in STEP1, for example, the status
            // becomes STEP2 and currentTransform becomes 1. From STEP3 there is no further step.
            if (_bossData.currentTrShield < _transformsData[_bossData.currentTransform].transformsShield)
            {

                if (_bossData._bossStatus == Boss04Data.BOSS_STEPS.STEP1)
                {
                    _bossData._bossStatus = Boss04Data.BOSS_STEPS.STEP2;
                    _bossData.currentTransform += 1;

                    // Old indices refer to the previous step's list, so the played list starts
                    // over.
                    _playedAttacks = new List<int>();
                }
                else if (_bossData._bossStatus == Boss04Data.BOSS_STEPS.STEP2)
                {
                    _bossData._bossStatus = Boss04Data.BOSS_STEPS.STEP3;

                    _bossData.currentTransform += 1;

                    _playedAttacks = new List<int>();
                }
            }

            // Cleared when it holds as many entries as the current list, so the loop below can
            // end.
            if (_playedAttacks.Count == _transformsData[_bossData.currentTransform].transformAttacks.Length)
            {
                _playedAttacks = new List<int>();
            }

            int attackNum = UnityEngine.Random.Range(0, _transformsData[_bossData.currentTransform].transformAttacks.Length);
            while (_playedAttacks.Contains(attackNum))
            {
                attackNum = UnityEngine.Random.Range(0, _transformsData[_bossData.currentTransform].transformAttacks.Length);
            }

            // Stored in the shared data so the partner's OnBuildNextAttack builds the same index.
            _bossData.currentAtack = attackNum;

            OnBuildNextAttack();

            if (_otherSideController != null)
            {
                _otherSideController.OnBuildNextAttack();
            }
        }

        public void OnBuildNextAttack()
        {
            for (int i = 0; i < _cannonsControllers.Length; i++)
            {
                _cannonsControllers[i].OnResetCannons();
            }
            _actionManager = EnemyActionManager.create();
            // Both halves use the shared step and attack indices against their own
            // _transformsData.
            string attackAsset = _transformsData[_bossData.currentTransform].transformAttacks[_bossData.currentAtack].text;
            Dictionary<int, List<EnemyAction>> actionsLists = EnemyActionBuilder.BuildActionListFromJson(attackAsset,
                                                                                                    gameObject,
                                                                                                    _actionManager.OnActionFinished);
            _actionManager.ActionsList = actionsLists;
            _actionManager.OnManagerStart();


            if (_otherSideController != null)
            {
                // Only the driving half chains rounds; its finished manager calls OnNextAttack.
                _actionManager.OnManagerFinished = OnNextAttack;

            }
        }


        public void OnSetPlayerBullets(System.Action onPlayerBullets)
        {
            _enemyColControl[0].OnPlayerBulletsDLG = OnPlayerBuellets;
        }

        public void OnPlayerBuellets()
        {
            // Hits are ignored while closed. The core reports closed as soon as closing starts and
            // stays closed until opening has finished.
            if (_coreController.IsCoreClosed == true)
            {
                return;
            }

            for (int i = 0; i < _meshFlashControllers.Length; i++)
            {
                _meshFlashControllers[i].OnStartFlash();
            }
            // Subtracts from the shared pool, so hits on either half count toward the same
            // transformations and death.
            _bossData.currentTrShield -= PlayerWeaponManager.Instance.WeaponDamage;


        }

        public void OnUpdateBar()
        {
            _lifeBarController.UpdateBar(_bossData.currentTrShield);
        }

        private void OnPlayerCollision(int playerNum)
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_COL_ENV, playerNum.ToString()));
        }


        public void SetPlayerBullets(System.Action playerBullets)
        {
        }

        #endregion

        #region Death
        public void OnDie()
        {
            StartCoroutine(OnDieAction());
        }

        private IEnumerator OnDieAction()
        {
            float waitTimeSmall = 0.1f;
            float waitTimeBig = 0.5f;

            // Hides the bar first, then uses the same small-then-big explosion pattern as the
            // first form.
            _lifeBarController.transform.parent.gameObject.SetActive(false);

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
            ExplosionsManager.Instance.AddBigExplosion(_explosions[_explosions.Length-1].transform.position, Quaternion.identity);
			_artGO.SetActive(false);
			
			
            if (_otherSideController != null)
            {
                // Only the driving half flags DYING_ENDED, so OnDied runs once.
                _bossData._bossStatus = Boss04Data.BOSS_STEPS.DYING_ENDED;
            }
        }
        #endregion
    }
}
