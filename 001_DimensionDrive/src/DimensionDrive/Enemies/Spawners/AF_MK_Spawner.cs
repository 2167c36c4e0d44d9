/*
 * Builds and spawns AF enemies that fly in along one curve, rotate to a firing angle, wait, fire,
 * wait again, turn to 180 degrees and leave along a second curve. Start resolves speeds, paths,
 * timing overrides and weapon names from the inspector and from the enemy's data record, then
 * registers the spawner with GameLogic. SpawnEnemies first builds one step table per enemy with
 * OnInitializeActions and then spawns the enemies. For each one it fills in the OnFinish callback
 * and the target object on every action, since neither exists until that enemy's code prefab and
 * AF_MK_Control are in hand.
 */
using Enemies;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Control;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.EnemiesData;
using System;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Spawners
{
    public class AF_MK_Spawner : EnemySpawnerBase, IInitializableObject
    {
        /// <summary>
        /// Seconds of firing; a value of zero means firing_time from the enemy data is used
        /// instead.
        /// </summary>
        public float firingTime;

        #region INNER DATA
        //INNER PATH
        public float customSpeedIN;
        public GameObject customPathIN;
        private LeanTweenPath leanTweenPathIN;
        /// <summary>
        /// A value of -1 keeps fire_rotation from the enemy data; any other value replaces it.
        /// </summary>
        public float fireRotation = -1;
        public PathManager.CurveNames pathIN = PathManager.CurveNames.EnterClockWise;
        public LeanTweenType easeIN = LeanTweenType.easeInCirc;
        public bool orientedIN = true;
        #endregion

        #region OUT DATA
        //OUT PATH
        public float customSpeedOUT;
        public GameObject customPathOUT;
        private LeanTweenPath leanTweenPathOUT;
        public PathManager.CurveNames pathOUT = PathManager.CurveNames.ExitClockWise;
        public LeanTweenType easeOut = LeanTweenType.easeOutCirc;
        public bool orientedOUT = true;
        #endregion

        #region INITIALIZATION DATA
        private Transform codePrefab;
        private Transform artPrefab;
        private Transform initalTransform;
        private AF_MK enemyData;
        private AF_MK_Control controlScript;
        private string[] weaponNames;
        #endregion

        new private void Start()
        {
            enemyName = "AF";
            enemyFullName = enemyName + "_" + type.ToString();

            OnInitializeBase();

            initalTransform = transform;
            myTransform = transform;

            // The record is fetched by full name and cast to AF_MK, so the data registered under
            // that name has to be of that type.
            enemyData = (AF_MK)EnemyDataManager.Instance.GetDataForEnemy(enemyFullName).ShallowCopy();
            // Inbound and outbound speeds fall back to the data speed independently when left at
            // zero or below.
            customSpeedIN = customSpeedIN > 0 ? customSpeedIN : enemyData.speed;
            customSpeedOUT = customSpeedOUT > 0 ? customSpeedOUT : enemyData.speed;

            // Each path resolves on its own, and a custom path object takes precedence over the
            // named curve.
            leanTweenPathIN = customPathIN == null ? PathManager.Instance.GetPath(pathIN) : customPathIN.GetComponent<LeanTweenPath>();
            leanTweenPathOUT = customPathOUT == null ? PathManager.Instance.GetPath(pathOUT) : customPathOUT.GetComponent<LeanTweenPath>();

            numEnemies = numEnemies < 1 ? 1 : numEnemies;
            isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);

            firingTime = firingTime == 0 ? enemyData.firing_time : firingTime;
            // The override is written into enemyData, and the rotate step built later reads the
            // angle from there.
            enemyData.fire_rotation = fireRotation == -1 ? enemyData.fire_rotation : fireRotation;

            // MK1 fires from two weapon slots; every other type uses four.
            weaponNames = type.Equals(spawnerTypes.MK1) ? new string[] { "right1", "left1" } : new string[] { "right1", "left1", "right2", "left2" };

            OnInitializeEnemyBase();

            GameLogic.Instance.RegisterInitializableObject(this);
        }

        private void OnInitializeActions()
        {
            // The list is rebuilt on each spawn, and entry i holds the step table for enemy i.
            enemyActions = new List<Dictionary<int, List<EnemyAction>>>();

            for (int i = 0; i < numEnemies; i++)
            {
                // Keys are step numbers: 0 inbound curve, 1 rotate to the firing angle, 2 wait
                // before fire, 3 fire plus the Shoot animation, 4 wait after fire, 5 rotate to
                // 180, 6 outbound curve. They are inserted in the order 0, 2, 1, 3, 4, 5, 6.
                Dictionary<int, List<EnemyAction>> actions = new Dictionary<int, List<EnemyAction>>();

                List<EnemyAction> enemyStepActions = new List<EnemyAction>();
                enemyStepActions.Add(OnBuildCurve(i, leanTweenPathIN, false, customSpeedIN, easeIN, orientedIN));
                actions.Add(0, enemyStepActions);

                //CHANGE STEP PATH TO DELAY STATE
                enemyStepActions = new List<EnemyAction>();
                WaitData waitData = new WaitData() { time = enemyData.wait_before_fire };
                enemyStepActions.Add(new EnemyWaitAction(waitData));
                actions.Add(2, enemyStepActions);

                //CHANGE STEP TO ROTATION FIRING POSITION
                enemyStepActions = new List<EnemyAction>();
                // Aiming is on for every type except MK2, and the same flag drives both the firing
                // rotation and the fire action.
                bool isAiming = type.Equals(spawnerTypes.MK2) ? false : true;
                RotateToData rotateToData = new RotateToData()
                {
                    angle = enemyData.fire_rotation,
                    time = enemyData.rotating_time,
                    ease = LeanTweenType.easeOutCirc.ToString(),
                    aim = isAiming
                };
                enemyStepActions.Add(new EnemyRotateTo(rotateToData));
                actions.Add(1, enemyStepActions);

                //CHANGE STEP TO FIRE BULLETS
                enemyStepActions = new List<EnemyAction>();
                FireSimple fireData = new FireSimple()
                {
                    fireRatio = enemyData.firingRate,
                    time = firingTime,
                };
                // OnFinish and ActionObject stay null here and are set per enemy in SpawnEnemies,
                // together with those of every other action in the table.
                enemyStepActions.Add(new EnemyFireAction(fireData)
                {
                    WeaponsNames = weaponNames,
                    ActionObject = null,
                    OnFinish = null,
                    WeaponType = EnemyWeaponsManager.EnemyWeapons.SimpleBullet0,
                    IsAiming = isAiming,
                    FiringAngle = enemyData.firing_angle
                });
                // The Shoot animation runs for the same firingTime as the fire action, so the two
                // end together.
                enemyStepActions.Add(new EnemyPlayAnim(null, "Shoot", firingTime));
                actions.Add(3, enemyStepActions);

                //CHANGE STEP TO DELAY AFTER FIRING
                enemyStepActions = new List<EnemyAction>();
                waitData = new WaitData() { time = enemyData.wait_after_fire };
                enemyStepActions.Add(new EnemyWaitAction(waitData));
                actions.Add(4, enemyStepActions);

                //CHANGE STEP TO RECOVER FORWARD POSITION
                enemyStepActions = new List<EnemyAction>();
                // A fixed 180 with aiming off, independent of the data's fire_rotation.
                rotateToData = new RotateToData()
                {
                    angle = 180,
                    time = enemyData.rotating_time,
                    ease = LeanTweenType.easeOutCirc.ToString(),
                    aim = false
                };
                enemyStepActions.Add(new EnemyRotateTo(rotateToData));
                actions.Add(5, enemyStepActions);

                //CHANGE STEP PATH TO OUT
                enemyStepActions = new List<EnemyAction>();
                // The outbound curve uses displacement, unlike the inbound one, and gets the same
                // per-enemy start delay.
                enemyStepActions.Add(OnBuildCurve(i, leanTweenPathOUT, true, customSpeedOUT, easeOut, orientedOUT));
                actions.Add(6, enemyStepActions);

                enemyActions.Add(actions);
            }
        }

        /// <summary>
        /// Both curves of one enemy share startDelay = spawnRate times the index; with spawnRate
        /// 0.4, enemy index 2 waits 0.8 on each curve. IsActive starts false, and OnFinish and
        /// ActionObject are left for SpawnEnemies to fill.
        /// </summary>
        private EnemyActions.EnemyMoveLTCurve OnBuildCurve(int _enemyNum, LeanTweenPath _path, bool _usingDisplacement, float _customSpeed, LeanTweenType _ease, bool _oriented)
        {
            EnemyActions.EnemyMoveLTCurve curveAction = new EnemyActions.EnemyMoveLTCurve()
            {
                OnFinish = null,
                LeanTweenPathData = _path,
                ActionObject = null,
                Speed = _customSpeed,
                OrientedToPath = _oriented,
                startDelay = spawnRate * _enemyNum,
                EaseType = _ease,
                IsActive = false,
                UsingDisplacement = _usingDisplacement
            };

            return curveAction;

        }

        #region SPAWN METHODS
        //SPAWNING OF THE ENEMY
        protected override void SpawnEnemies()
        {
            // This has to run before the loop, which reads enemyActions[i] for every i below
            // numEnemies.
            OnInitializeActions();
            for (int i = 0; i < numEnemies; i++)
            {
                EnemyManager.Instance.Spawn(enemyName, enemyFullName, spawnerObject.transform, ref codePrefab, ref artPrefab, false);
                OnInitSpawnedEnemy();
                // Key order does not matter here, because the loop only attaches the callback and
                // the target object to every action in every step.
                foreach (KeyValuePair<int, List<EnemyAction>> at in enemyActions[i])
                {
                    foreach (EnemyAction e in at.Value)
                    {
                        // Each enemy's actions report to that enemy's own action manager and act
                        // on its own code prefab.
                        e.OnFinish = controlScript.actionManager.OnActionFinished;
                        e.ActionObject = codePrefab.gameObject;
                    }
                }

                controlScript.Initialize(enemyFullName, enemyActions[i], OnDespwanEnemy, codePrefab, artPrefab);
            }
        }

        private void OnInitSpawnedEnemy()
        {
            // The EnemyCollisionControl is found among the art prefab's children. Hits are routed
            // to controlScript, and despawns go to OnDespwanEnemy.
            controlScript = codePrefab.GetComponent<AF_MK_Control>();
            artPrefab.GetComponentInChildren<EnemyCollisionControl>().Initialize(
                controlScript.OnPlayerBullets,
                OnDespwanEnemy,
                controlScript.OnPlayerCollision,
                controlScript.OnEnvCollision,
                codePrefab,
                artPrefab
                );
            // Appending to both lists together keeps code and art at matching indexes.
            codePrefabList.Add(codePrefab);
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
