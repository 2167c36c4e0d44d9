/*
 * Runs the second boss fight as a state machine driven by JSON action lists. A trigger hit starts
 * the entrance list, and each time an EnemyActionManager finishes, OnManagerFinished reads the
 * state and builds the next manager. It picks entrance or attack data by the shield band that
 * currentShield falls in. Hits reported by the core controllers lower the shared Boss02Data shield
 * and refresh every health bar; crossing a band threshold queues the asteroid special attack,
 * which leads into the next band's entrance. Global events open, close and reset turrets and
 * cores, while BOSS02_DIE or an empty shield runs the staged turret-and-core teardown, and
 * OnInitializeBase restores the pre-trigger setup.
 */
using UnityEngine;
using System.Collections;
using ObdaRex;
using System.Collections.Generic;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.GenericObjects;
using DimensionDrive.Enemies.SFX;
using Rewired.UI.ControlMapper;
using DimensionDrive.Enemies.Bosses.Boss02.Turrets;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Cameras;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
    public class Boss02Controller : TAGameObject, IUpdatableObject, IInitializableObject, IResetableObject
    {
        /// <summary>
        /// Values are explicit and not in listing order: SPECIAL_ATTACH is 6 while
        /// WAIT_TO_BE_DESTROYED is 4. Unity serializes the state field below by these numbers, so
        /// renumbering changes what scenes and prefabs load.
        /// </summary>
        public enum BOSS02_STATES
        {
            SLEEPING = 0, ENTRANCE = 1, ACTIVE = 2, CHANGE_PHASE = 3, SPECIAL_ATTACH = 6, WAIT_TO_BE_DESTROYED = 4, DESTROYED = 5

        }

        /// <summary>
        /// JSON action lists per shield band: entrances is indexed 0, 1 and 2 by band, and
        /// atacks100, atacks66 and atacks33 hold the attack choices for bands 0, 1 and 2.
        /// </summary>
        [SerializeField]
        private TextAsset[] entrances;
        [SerializeField]
        private TextAsset[] atacks100;
        [SerializeField]
        private TextAsset[] atacks66;
        [SerializeField]
        private TextAsset[] atacks33;
        [SerializeField]
        private GameObject artGO;

        /// <summary>
        /// Exploded and hidden one by one at the end of WaitForSec.
        /// </summary>
        [SerializeField]
        private GameObject[] bossCores;
        /// <summary>
        /// Each element must carry a Boss02TurretStationController; OnOpenTurret and OnCloseTurret
        /// index these arrays with the station number sent in the event data.
        /// </summary>
        [SerializeField]
        private GameObject[] topLeftTuerrets;
        [SerializeField]
        private GameObject[] topRightTuerrets;
        [SerializeField]
        private GameObject[] bottomLeftTuerrets;
        [SerializeField]
        private GameObject[] bottomRightTuerrets;

        [Header("Boss02 Data")]
        [SerializeField]
        private Boss02Data _boss02Data;

        [Header("EnergyBars")]
        [SerializeField]
        private GameObject[] energyBars;
        /// <summary>
        /// One bar per energyBars slot, created in Awake from EnemyManager's boss bar prefab; every
        /// bar is fed the same currentShield.
        /// </summary>
        private EnemyHealhBarController[] lifeBarControllers;

        [Header("Appear In Effect")]
        [SerializeField]
        private GameObject appearInEffectPrefab;
        [SerializeField]
        private GameObject appearInEffectSpawner;
        [Header("Teleport Effect")]
        [SerializeField]
        private GameObject teleportEffectPrefab;
        [SerializeField]
        private GameObject teleportEffectSpawner;

        /// <summary>
        /// Read by OnUpdate and OnManagerFinished; OnSpawned sets ENTRANCE when the fight starts.
        /// </summary>
        [SerializeField]
        private BOSS02_STATES state = BOSS02_STATES.SLEEPING;

        [SerializeField]
        private Boss02CoreController[] _bossCoreControllers;
        [SerializeField]
        private SphereCollider _collider;
        [SerializeField]
        private Boss02AsteroidSpawnerController[] _asteroidsControllers;

        /// <summary>
        /// activeParts starts at BOSS_PARTS in Awake, and OnActive queues destruction when it
        /// reaches zero.
        /// </summary>
        private const int BOSS_PARTS = 4;
        private int activeParts = 0;

        private Dictionary<int, List<EnemyAction>> enemyActions;
        private EnemyActionManager actionManager;

        private EnemyCollisionsControl[] collisionControllers;

        /// <summary>
        /// Indexes into the current band's attack array that have already played, so
        /// OnManagerFinished avoids repeats until all have run.
        /// </summary>
        private List<int> PlayedAttacks;

        private GameObject appearInGO;
        private GameObject teleportGO;
        /// <summary>
        /// Non-null only while the asteroid special attack is timing, which lets OnInitializeBase
        /// stop it and switch the asteroids off.
        /// </summary>
        private Coroutine specialAttackTimer;
        private void Awake()
        {
            activeParts = BOSS_PARTS;
            // The effects are instantiated once and placed at their spawner's origin; later code
            // only toggles them active.
            appearInGO = Instantiate(appearInEffectPrefab) as GameObject;
            appearInGO.transform.parent = appearInEffectSpawner.transform;
            appearInGO.transform.localPosition = Vector3.zero;
            appearInGO.transform.localRotation = Quaternion.identity;
            appearInGO.name = appearInEffectPrefab.name;

            teleportGO = Instantiate(teleportEffectPrefab) as GameObject;
            teleportGO.transform.parent = teleportEffectSpawner.transform;
            teleportGO.transform.localPosition = Vector3.zero;
            teleportGO.transform.localRotation = Quaternion.identity;
            teleportGO.name = teleportEffectPrefab.name;

            // Set before BuildEntrance because the entrance it picks depends on currentShield; at
            // full shield above firstTransform that is entrances[0].
            _boss02Data.currentShield = _boss02Data.shield;

            BuildEntrance();
            for (int i = 0; i < _bossCoreControllers.Length; i++)
            {
                // Each core reports its hits back here, and OnInitialize records the core's rest
                // pose, which its OnResetObj restores later.
                _bossCoreControllers[i].OnPlayerBullets = OnPlayerBulletsCollision;
                _bossCoreControllers[i].OnInitialize();
            }

            appearInGO.SetActive(false);
            teleportGO.SetActive(false);
            // BuildEntrance switched artGO on, so it is turned off again once setup is done.
            artGO.SetActive(false);

            lifeBarControllers = new EnemyHealhBarController[energyBars.Length];
            for (int i = 0; i < energyBars.Length; i++)
            {
                GameObject lifeBarInst = (GameObject)GameObject.Instantiate(EnemyManager.Instance.HealtBarBossPrefab);
                lifeBarInst.transform.parent = energyBars[i].transform;
                lifeBarInst.transform.localScale = Vector3.one;
                lifeBarInst.transform.localPosition = Vector3.zero;
                lifeBarInst.transform.localRotation = Quaternion.identity;
                lifeBarControllers[i] = lifeBarInst.GetComponentInChildren<EnemyHealhBarController>();
                // The bar's parent object is hidden right away, and only its controller is kept.
                lifeBarControllers[i].transform.parent.gameObject.SetActive(false);

            }

            PlayedAttacks = new List<int>();

            for (int i = 0; i < lifeBarControllers.Length; i++)
            {
                // Every bar gets the full shield as its TotalLife before OnBossReset fills it with
                // currentShield.
                lifeBarControllers[i].TotalLife = _boss02Data.shield;
            }
            OnBossReset();

        }
        private void Start()
        {
            // All five events go to OnEvent, which dispatches on the event type.
            EventManager.Instance.AddEventListener(Globals.BOSS02_DIE, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BOSS02_OPEN_TURRET, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BOSS02_CLOSE_TURRET, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BOSS02_RESET_MATERIAL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);

        }
        /// <summary>
        /// Refills the shield and pushes the full value to every bar; it runs at the end of Awake
        /// and again from OnInitializeBase.
        /// </summary>
        private void OnBossReset()
        {
            _boss02Data.currentShield = _boss02Data.shield;
            for (int i = 0; i < lifeBarControllers.Length; i++)
            {
                lifeBarControllers[i].UpdateBar(_boss02Data.currentShield);
            }
        }
        /// <summary>
        /// Creates a fresh EnemyActionManager and loads the entrance for the current band without
        /// starting it; callers call OnManagerStart themselves.
        /// </summary>
        private void BuildEntrance()
        {
            artGO.SetActive(true);
            actionManager = EnemyActionManager.create();
            // With firstTransform 200 and secondTransform 100, a currentShield of 250 picks
            // entrances[0] and 150 picks [1]. Because both tests are strict, 100 or less picks
            // [2].
            TextAsset data = entrances[(_boss02Data.currentShield > _boss02Data.firstTransform) ? 0 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? 1 : 2];

            enemyActions = EnemyActionBuilder.BuildActionListFromJson(data.text, gameObject, this.actionManager.OnActionFinished);

            this.actionManager.ActionsList = enemyActions;
        }
        /// <summary>
        /// Only colliders whose name contains "Top" start the fight. The trigger is then disabled
        /// so the fight starts once, until OnInitializeBase re-enables it.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (!other.name.Contains("Top"))
                return;

            OnSpawned();
            _collider.enabled = false;

        }
        /// <summary>
        /// Registers with GameLogic, which OnInitializeBase and the PLAYER_DIED event undo, then
        /// starts the entrance manager that BuildEntrance prepared.
        /// </summary>
        private void OnSpawned()
        {
            GameLogic.Instance.RegisterInitializableObject(this);
            GameLogic.Instance.RegisterResetableObject(this);
            GameLogic.Instance.RegisterFixedUpdatableObject(this);

            state = BOSS02_STATES.ENTRANCE;
            actionManager.OnManagerStart();
            actionManager.OnManagerFinished = OnManagerFinished;

        }
        /// <summary>
        /// Chooses what runs after each action list ends, keyed on state. ENTRANCE and ACTIVE start
        /// a random attack from the current band, and CHANGE_PHASE plays the new band's entrance.
        /// SPECIAL_ATTACH launches the asteroids instead of a new list; in any other state nothing
        /// new starts.
        /// </summary>
        private void OnManagerFinished()
        {

            if (state == BOSS02_STATES.ENTRANCE)
            {
                actionManager.OnManagerReset();
                // The manager has to exist before the list is built, since the list is bound to
                // this manager's OnActionFinished; that is why each list gets its own manager.
                actionManager = EnemyActionManager.create();
                TextAsset[] atacks_data = (_boss02Data.currentShield > _boss02Data.firstTransform) ? atacks100 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? atacks66 : atacks33;
                int attackNum = UnityEngine.Random.Range(0, atacks_data.Length);
                TextAsset data = atacks_data[attackNum];

                enemyActions = EnemyActionBuilder.BuildActionListFromJson(data.text, gameObject, this.actionManager.OnActionFinished);
                this.actionManager.ActionsList = enemyActions;
                actionManager.OnManagerStart();
                actionManager.OnManagerFinished = OnManagerFinished;

                state = BOSS02_STATES.ACTIVE;
                // The first attack after an entrance also counts toward PlayedAttacks.
                PlayedAttacks.Add(attackNum);

                // Cores become hittable when an attack starts; OnDisolve and OnResetObj on the
                // core turn the collider off again.
                for (int i = 0; i < _bossCoreControllers.Length; i++)
                {
                    _bossCoreControllers[i].OnEnableCollider();
                }
            }
            else if (state == BOSS02_STATES.ACTIVE)
            {
                // The reset threshold is the length of the current phase list, so the while loop
                // below always has an unplayed index to find.
                TextAsset[] atacks_data = (_boss02Data.currentShield > _boss02Data.firstTransform) ? atacks100 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? atacks66 : atacks33;
                if (PlayedAttacks.Count >= atacks_data.Length)
                {
                    PlayedAttacks.Clear();
                }
                // For example, with three attacks of which 2 and 0 have played, rerolls continue
                // until 1 comes up. Once all three are listed the list is cleared, and any index
                // may come next, including the one just played.
                int attackNum = UnityEngine.Random.Range(0, atacks_data.Length);
                while (PlayedAttacks.Contains(attackNum))
                {
                    attackNum = UnityEngine.Random.Range(0, atacks_data.Length);
                }
                actionManager.OnManagerReset();
                actionManager = EnemyActionManager.create();


                TextAsset data = atacks_data[attackNum];

                enemyActions = EnemyActionBuilder.BuildActionListFromJson(data.text, gameObject, this.actionManager.OnActionFinished);
                this.actionManager.ActionsList = enemyActions;
                actionManager.OnManagerStart();
                actionManager.OnManagerFinished = OnManagerFinished;
                PlayedAttacks.Add(attackNum);

                for (int i = 0; i < _bossCoreControllers.Length; i++)
                {
                    _bossCoreControllers[i].OnEnableCollider();
                }


            }
            else if (state == BOSS02_STATES.CHANGE_PHASE)
            {
                // Reached from OnSpecialAttackEnded. BuildEntrance reads the already-lowered
                // shield, so the new band's entrance plays, and the ENTRANCE branch then picks
                // from that band's attacks.
                actionManager.OnManagerReset();

                appearInGO.SetActive(true);
                teleportGO.SetActive(true);

                BuildEntrance();

                appearInGO.SetActive(false);
                teleportGO.SetActive(false);

                actionManager.OnManagerStart();
                actionManager.OnManagerFinished = OnManagerFinished;
                state = BOSS02_STATES.ENTRANCE;
            }
            else if (state == BOSS02_STATES.SPECIAL_ATTACH)
            {
                // Each asteroid spawner gets the new band index, 0, 1 or 2, computed the same way
                // as the entrance index.
                for (int i = 0; i < _asteroidsControllers.Length; i++)
                {
                    _asteroidsControllers[i].OnEnableAttack((_boss02Data.currentShield > _boss02Data.firstTransform) ? 0 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? 1 : 2);
                }
                // The Timer coroutine calls OnSpecialAttackEnded when it runs out; keeping the
                // handle lets OnInitializeBase stop it early.
                specialAttackTimer = StartCoroutine(new Timer(20, false, OnSpecialAttackEnded).Start());
                // SLEEPING makes both OnUpdate and OnManagerFinished ignore the boss while the
                // asteroids run.
                state = BOSS02_STATES.SLEEPING;
            }

        }
        /// <summary>
        /// Ends the asteroid phase and calls OnManagerFinished directly in CHANGE_PHASE, since no
        /// action list is running that could finish on its own.
        /// </summary>
        private void OnSpecialAttackEnded()
        {
            specialAttackTimer = null;
            for (int i = 0; i < _asteroidsControllers.Length; i++)
            {
                _asteroidsControllers[i].OnDisableAttack();
            }
            state = BOSS02_STATES.CHANGE_PHASE;
            OnManagerFinished();
        }
        private void OnEvent(EventType evt)
        {

            if (evt.type.Equals(Globals.BOSS02_DIE))
            {

                // WAIT_TO_BE_DESTROYED must be set first because OnStartDestroy only starts the
                // teardown in that state. Setting DESTROYED right after keeps OnUpdate from
                // starting it a second time.
                state = BOSS02_STATES.WAIT_TO_BE_DESTROYED;
                OnStartDestroy();
                state = BOSS02_STATES.DESTROYED;
            }
            else if (evt.type.Equals(Globals.BOSS02_OPEN_TURRET))
            {

                // evt.data carries the station address that OnOpenTurret parses.
                OnOpenTurret(evt.data);
            }
            else if (evt.type.Equals(Globals.BOSS02_CLOSE_TURRET))
            {


                OnCloseTurret(evt.data);
            }
            else if (evt.type.Equals(Globals.BOSS02_RESET_MATERIAL))
            {


                OnResetCores();
            }
            else if (evt.type.Equals(Globals.PLAYER_DIED))
            {
                // Undoes the fixed-update registration made in OnSpawned.
                GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            }

        }

        private void OnResetCores()
        {
            for (int i = 0; i < _bossCoreControllers.Length; i++)
            {
                _bossCoreControllers[i].OnResetMaterial();
            }
        }
        /// <summary>
        /// Called by a core that is hit while open; damage is the player's current weapon damage,
        /// and the band is taken before and after. With firstTransform 200, 205 minus 10 gives 195,
        /// so band 0 becomes 1, state becomes SPECIAL_ATTACH and every core dissolves. The list
        /// still running then ends into the asteroid branch, and a hit that skips a band still
        /// triggers only one special attack.
        /// </summary>
        private void OnPlayerBulletsCollision()
        {
            int bar_health = (_boss02Data.currentShield > _boss02Data.firstTransform) ? 0 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? 1 : 2;
            _boss02Data.currentShield -= PlayerWeaponManager.Instance.WeaponDamage;

            int bar_health2 = (_boss02Data.currentShield > _boss02Data.firstTransform) ? 0 : (_boss02Data.currentShield > _boss02Data.secondTransform) ? 1 : 2;

            for (int i = 0; i < lifeBarControllers.Length; i++)
            {
                lifeBarControllers[i].UpdateBar(_boss02Data.currentShield);
            }
            // At zero or below, the shield check wins over the band check, and OnUpdate begins the
            // teardown on its next call.
            if (_boss02Data.currentShield <= 0)
            {
                EnemyWeaponsManager.Instance.OnInitializeBase();
                state = BOSS02_STATES.WAIT_TO_BE_DESTROYED;
                return;
            }
            if (bar_health != bar_health2)
            {
                state = BOSS02_STATES.SPECIAL_ATTACH;
                for (int i = 0; i < _bossCoreControllers.Length; i++)
                {
                    _bossCoreControllers[i].OnDisolvePart();
                }
            }

        }
        /// <summary>
        /// The data is "&lt;group&gt;;&lt;station index&gt;;&lt;turret index&gt;"; "TL;1;2", for
        /// example, shows turret 2 on topLeftTuerrets[1]. Any group token other than TL, TR, BR or
        /// BL is ignored. int.Parse throws on a non-number, so the data has to match the inspector
        /// arrays.
        /// </summary>
        private void OnOpenTurret(string data)
        {
            string[] tokens = data.Split(new char[] { ';' });

            if (tokens[0].Equals("TL"))
            {

                topLeftTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnShowTurret(int.Parse(tokens[2]));
            }
            else if (tokens[0].Equals("TR"))
            {

                topRightTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnShowTurret(int.Parse(tokens[2]));
            }
            else if (tokens[0].Equals("BR"))
            {

                bottomRightTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnShowTurret(int.Parse(tokens[2]));
            }
            else if (tokens[0].Equals("BL"))
            {


                bottomLeftTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnShowTurret(int.Parse(tokens[2]));
            }




        }
        /// <summary>
        /// Uses the same "&lt;group&gt;;&lt;station index&gt;" format; a third token, if present,
        /// is not read, and the station closes whichever turret it last showed.
        /// </summary>
        private void OnCloseTurret(string data)
        {
            string[] tokens = data.Split(new char[] { ';' });

            if (tokens[0].Equals("TL"))
            {

                topLeftTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }
            else if (tokens[0].Equals("TR"))
            {

                topRightTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }
            else if (tokens[0].Equals("BR"))
            {

                bottomRightTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }
            else if (tokens[0].Equals("BL"))
            {


                bottomLeftTuerrets[int.Parse(tokens[1])].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }



        }
        /// <summary>
        /// Only ACTIVE and WAIT_TO_BE_DESTROYED act here; other states advance through manager
        /// callbacks, the special-attack timer or events.
        /// </summary>
        public void OnUpdate(float dt)
        {
            switch (state)
            {
                case BOSS02_STATES.ACTIVE:
                    {
                        OnActive();
                        break;
                    }
                case BOSS02_STATES.WAIT_TO_BE_DESTROYED:
                    {
                        OnStartDestroy();
                        state = BOSS02_STATES.DESTROYED;
                        break;
                    }
            }
        }
        /// <summary>
        /// Reaching zero only marks the state, and the next OnUpdate starts the teardown.
        /// </summary>
        private void OnActive()
        {
            if (activeParts == 0)
            {
                state = BOSS02_STATES.WAIT_TO_BE_DESTROYED;
            }
         

        }

        /// <summary>
        /// Callers set WAIT_TO_BE_DESTROYED first; in any other state no teardown starts.
        /// </summary>
        private void OnStartDestroy()
        {
            if (state == BOSS02_STATES.WAIT_TO_BE_DESTROYED)
            {
                StartCoroutine(WaitForSec());
            }
        }
        /// <summary>
        /// Stations blow up 0.1 s apart, in the order topLeft, topRight, bottomLeft then
        /// bottomRight. Each core then explodes 0.5 s apart with shake and sound, and only after
        /// the last core is PLAYER_KILL_END_LEVEL_ENEMY raised. With four stations per group and
        /// two cores, that is 16 × 0.1 + 2 × 0.5 = 2.6 s.
        /// </summary>
        IEnumerator WaitForSec()
        {
            float waitTimeSmall = 0.1f;
            float waitTimeBig = 0.5f;

            for (int i = 0; i < topLeftTuerrets.Length; i++)
            {
                topLeftTuerrets[i].GetComponent<Boss02TurretStationController>().OnDestroyTurret();
                yield return new WaitForSeconds(waitTimeSmall);
            }

            for (int i = 0; i < topRightTuerrets.Length; i++)
            {
                topRightTuerrets[i].GetComponent<Boss02TurretStationController>().OnDestroyTurret();
                yield return new WaitForSeconds(waitTimeSmall);
            }

            for (int i = 0; i < bottomLeftTuerrets.Length; i++)
            {
                bottomLeftTuerrets[i].GetComponent<Boss02TurretStationController>().OnDestroyTurret();
                yield return new WaitForSeconds(waitTimeSmall);
            }

            for (int i = 0; i < bottomRightTuerrets.Length; i++)
            {
                bottomRightTuerrets[i].GetComponent<Boss02TurretStationController>().OnDestroyTurret();
                yield return new WaitForSeconds(waitTimeSmall);
            }


            for (int i = 0; i < bossCores.Length; i++)
            {
                CameraManager.Instance.AddBEnemyExplosionShake();
                DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
                ExplosionsManager.Instance.AddBigExplosion(bossCores[i].transform.position, Quaternion.identity);
                bossCores[i].SetActive(false);
                yield return new WaitForSeconds(waitTimeBig);
            }

             EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY, string.Empty));
        }
        /// <summary>
        /// Restores the pre-trigger setup: it stops a timing special attack, cancels and resets the
        /// actions, resets the cores, closes every station and rebuilds the first entrance.
        /// OnBossReset runs before BuildEntrance, so the full shield selects the band-0 entrance.
        /// Re-enabling the trigger lets OnTriggerEnter start the fight again, and the fixed-update
        /// registration is removed separately by the PLAYER_DIED event.
        /// </summary>
        public void OnInitializeBase()
        {
            // The asteroids are switched off here only while the timer is still running; otherwise
            // OnSpecialAttackEnded has already done it.
            if (specialAttackTimer != null)
            {
                StopCoroutine(specialAttackTimer);
                specialAttackTimer = null;
                for (int i = 0; i < _asteroidsControllers.Length; i++)
                {
                    _asteroidsControllers[i].OnDisableAttack();
                }
            }
            actionManager.OnCancelAllActions(0);
            actionManager.OnManagerReset();

            for (int i = 0; i < _bossCoreControllers.Length; i++)
            {
                _bossCoreControllers[i].OnResetObj();
            }

            for (int i = 0; i < topLeftTuerrets.Length; i++)
            {
                topLeftTuerrets[i].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }

            for (int i = 0; i < topRightTuerrets.Length; i++)
            {
                topRightTuerrets[i].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }

            for (int i = 0; i < bottomLeftTuerrets.Length; i++)
            {
                bottomLeftTuerrets[i].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }

            for (int i = 0; i < bottomRightTuerrets.Length; i++)
            {
                bottomRightTuerrets[i].GetComponent<Boss02TurretStationController>().OnCloseTurret();
            }

            appearInGO.SetActive(true);
            teleportGO.SetActive(true);

            OnBossReset();
            // BuildEntrance turns artGO on, so it is turned off afterwards and the boss stays
            // hidden until the next trigger.
            BuildEntrance();

            appearInGO.SetActive(false);
            teleportGO.SetActive(false);

            artGO.SetActive(false);


            _collider.enabled = true;

            artGO.SetActive(false);
            GameLogic.Instance.UnRegisterInitializableObject(this);
            GameLogic.Instance.UnRegisterReseateblebject(this);
        }

        public void OnPlayerDied()
        {
            OnInitializeBase();
        }
    }


}
