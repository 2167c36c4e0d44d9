/*
 * Runs the enemy systems inside a simulated level and checks what they produce. The constructor
 * records selected events and registers the prefabs that the weapon, explosion, energy-drop and
 * health-bar managers pool. Level then builds the enemy manager, the enemy containers, the test's
 * own content and the level rig, in that order. Tests start a spawner or boss by sending a trigger
 * message with a tagged camera collider, advance time with Run, and fire hits through SendMessage.
 * They read the outcome from the recorded events, the named PoolManager pools and the children of
 * EnemyManager.Instance.NoScrollLeft. The smaller theories call the data, parsing, action-manager
 * and energy-split code directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Enemies;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies.Bosses.Boss02;
using DimensionDrive.Enemies.Bosses.Boss04;
using DimensionDrive.Enemies.Bosses.Boss02.Turrets;
using DimensionDrive.Enemies.Control;
using DimensionDrive.Enemies.EnergyDrops;
using DimensionDrive.Enemies.SFX;
using DimensionDrive.Enemies.Spawners;
using DimensionDrive.Explosions;
using DimensionDrive.Weapons.Enemies.EnemyWeaponsControl;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using PathologicalGames;
using UnityEngine;
using Xunit;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the events list, the listeners added in the
    /// constructor and enemiesLeft belong to a single test.
    /// </summary>
    public class EnemyTests : GameTest
    {
        /// <summary>
        /// Every event of the listened types, in the order raised; tests count or single them out
        /// by their type string.
        /// </summary>
        private readonly List<EventType> events = new List<EventType>();
        /// <summary>
        /// Null until Level runs; Spawner parents spawners under it and boss content is built
        /// beneath it, so both need Level first.
        /// </summary>
        private GameObject enemiesLeft;

        public EnemyTests()
        {
            // WAVE_STEP is not a Globals constant but the name the wave scripts pass to their
            // RaiseEvent steps, so counting it tells how many times that step ran.
            foreach (string type in new[] { Globals.ENEMY_DESTROYED, Globals.PLAYER_COL_WEAPON, Globals.PLAYER_KILL_END_LEVEL_ENEMY, Globals.LEVEL_ENDED, "WAVE_STEP" })
                EventManager.Instance.AddEventListener(type, events.Add);
            GameCore.Instance.CurrentLevel = 1;
            // What the level scene and its prefabs hold for the enemies.
            GameObject bullet = Prefab("SimpleBullet");
            // Every bullet slot registered below clones this one prefab, which carries a zero
            // speed.
            SetField(bullet.AddComponent<SimpleBulletControl>(), "speed", 0f);
            // Fields go in as name/value pairs; each bullet array comes from Bullets with an entry
            // count, e.g. three entries for simple bullets and one for the V bullets.
            Make<EnemyWeaponsManager>("EnemyWeapons", "weaponPoolsGO", new GameObject("WeaponPools"),
                "simpleBulletsData", Bullets(bullet, 3), "slowBulletsData", Bullets(bullet, 2), "circleBulletsData", Bullets(bullet, 3),
                "blastBulletsData", Bullets(bullet, 3), "vBulletsData", Bullets(bullet, 1), "laserThinData", Bullets(bullet, 3),
                "laserMediumData", Bullets(bullet, 1), "laserWideData", Bullets(bullet, 1), "pulseWeaponsData", Bullets(bullet, 2),
                "trailWeaponsData", Bullets(bullet, 2), "asteroidsWeaponsData", Bullets(Prefab("Asteroid"), 1));
            // The same Asteroid prefab fills the asteroid weapon slot; giving it the
            // AsteroidBullet type is what lets AsteroidsFired pick its shots out from ordinary
            // bullets.
            SetField(Prefab("Asteroid").AddComponent<SimpleBulletControl>(), "weaponType", EnemyWeaponsManager.EnemyWeapons.AsteroidBullet);
            // Each explosion prefab gets its control type and a Volume child wired through the
            // Explosion helper.
            Explosion<EnemyExpSmallControl>("SmallExplosion");
            Explosion<EnemyExpBigControl>("BigExplosion");
            Explosion<BossExpControl>("BossExplosion");
            // Medium explosions get an empty array while the small and big kinds have one prefab
            // each.
            Make<ExplosionsManager>("Explosions", "explosionsPoolsGO", new GameObject("ExplosionPools"),
                "smallExplosions", new[] { Prefab("SmallExplosion") }, "medExplosions", new GameObject[0],
                "bigExplosions", new[] { Prefab("BigExplosion") }, "bossExplosion", Prefab("BossExplosion"), "playerExplosion", Prefab("PlayerExplosion"));
            // Two drop sizes of 5 and 10 energy; the energy theory expects splits made of these
            // two values.
            SetField(Prefab("Energy5").AddComponent<EnergyDropsController>(), "_energyGiven", 5f);
            SetField(Prefab("Energy10").AddComponent<EnergyDropsController>(), "_energyGiven", 10f);
            // Two preloaded drops per size, matched by index to the two prefabs.
            Make<EnemyEnergyDropsManager>("EnergyDrops", "_energyDrops", new[] { Prefab("Energy5"), Prefab("Energy10") },
                "_energyPools", new GameObject("EnergyPools"), "_energyDropsPreload", new[] { 2, 2 });
            GameObject bar = Prefab("HealthBar");
            // The Fill image sits on its own object, not under the bar; the Bar child is attached
            // to HealthBar only after its controller is wired.
            SetField(Prefab("HealthBar/Bar").AddComponent<EnemyHealhBarController>(), "_lifeBar", new GameObject("Fill").AddComponent<UnityEngine.UI.Image>());
            Prefab("HealthBar/Bar").transform.parent = bar.transform;
        }

        /// <summary>A prefab as the engine holds it: an asset, never alive, cloned by the pools.</summary>
        private static GameObject Prefab(string path, params string[] children)
        {
            // The prefab is loaded by its path and each named child is loaded by "path/child" and
            // then parented under it.
            GameObject prefab = Resources.Load<GameObject>(path);
            foreach (string child in children)
                Resources.Load<GameObject>(path + "/" + child).transform.parent = prefab.transform;
            return prefab;
        }

        private static void Explosion<T>(string name) where T : Component
        {
            // The control of type T is pointed at the VolumetricExplosion placed on the prefab's
            // Volume child.
            GameObject prefab = Prefab(name, "Volume");
            SetField(prefab.AddComponent<T>(), "volumetricExplosionControl", prefab.transform.Find("Volume").gameObject.AddComponent<VolumetricExplosion>());
        }

        private static Array Bullets(GameObject prefab, int count)
        {
            // BulletsData is a non-public nested type, so entries are built and filled through
            // reflection instead of by name in code.
            Type data = typeof(EnemyWeaponsManager).GetNestedType("BulletsData", BindingFlags.NonPublic);
            // Array.CreateInstance gives an array typed to BulletsData, which the manager's field
            // can hold; an object[] could not be assigned there.
            Array array = Array.CreateInstance(data, count);
            for (int i = 0; i < count; i++)
            {
                // Every entry points at the same prefab with a preload of 2, e.g. Bullets(bullet,
                // 3) yields three entries preloading two each.
                object entry = Activator.CreateInstance(data);
                data.GetField("weaponPreab").SetValue(entry, prefab);
                data.GetField("preloadAmount").SetValue(entry, 2);
                array.SetValue(entry, i);
            }
            return array;
        }

        /// <summary>The art prefabs of the AV tiers: control, collider, cannon and bar anchor.</summary>
        private static GameObject[] AVArt()
        {
            // The three tiers are wired identically; their order matches the three preload amounts
            // Level gives the family.
            return new[] { "AV_MK1_ART", "AV_MK2_ART", "AV_MK3_ART" }.Select(name =>
            {
                // The Hull child carries the collision control that tests hit through
                // EnemyColControl.
                GameObject art = Prefab(name, "Cannon", "Bar", "Hull");
                art.AddComponent<Animator>();
                AV_MK_Control control = art.AddComponent<AV_MK_Control>();
                SetField(control, "enemyColControl", art.transform.Find("Hull").gameObject.AddComponent<EnemyCollisionControl>());
                SetField(control, "healthBarGO", art.transform.Find("Bar").gameObject);
                SetField(control, "cannon", art.transform.Find("Cannon").gameObject);
                // explosionSize is declared on EnemyControlBase as a non-public field, so it is
                // looked up on that base type and its enum value parsed by name.
                FieldInfo size = typeof(EnemyControlBase).GetField("explosionSize", BindingFlags.Instance | BindingFlags.NonPublic);
                size.SetValue(control, Enum.Parse(size.FieldType, "TINY"));
                return art;
            }).ToArray();
        }

        /// <summary>The art prefabs of the AT tiers: control, animator and collider.</summary>
        private static GameObject[] ATArt()
        {
            // The same three-tier order as AVArt, so the preload amounts line up by index.
            return new[] { "AT_MK1_ART", "AT_MK2_ART", "AT_MK3_ART" }.Select(name =>
            {
                GameObject art = Prefab(name, "Hull");
                AT_MK_Control control = art.AddComponent<AT_MK_Control>();
                SetField(control, "enemyColControl", art.transform.Find("Hull").gameObject.AddComponent<EnemyCollisionControl>());
                SetField(control, "_animator", art.AddComponent<Animator>());
                // Given an empty array so the control has a list to walk that holds no objects.
                SetField(control, "_reseteableObjects", new GameObject[0]);
                return art;
            }).ToArray();
        }

        /// <summary>The level: its enemy containers with what the test puts in them, then the level rig and its loaded signal.</summary>
        private void Level(string family, GameObject[] artPrefabs, Action content)
        {
            // The Where drops the single preload entry when family is null, as in the boss tests,
            // leaving an empty config. "AT" art fills _trackerPrefabs and any other family,
            // including null, fills _vyperPrefabs. E.g. Level("AV", …) gives one entry {AV,
            // [1,1,1]}, and both health-bar fields share one prefab.
            Make<EnemyManager>("EnemyManager", "_preloadConf", new[] { new EnemyManager.PreloadEnemiesData { enemyType = family, preloadAmmount = new[] { 1, 1, 1 } } }.Where(f => family != null).ToArray(),
                family == "AT" ? "_trackerPrefabs" : "_vyperPrefabs", artPrefabs, "_healtBarPrefab", Prefab("HealthBar"), "_healtBarBossPrefab", Prefab("HealthBar"),
                "enemyPools", new GameObject("Pools").transform);
            // The containers exist before content runs, so content can parent its objects under
            // enemiesLeft.
            enemiesLeft = new GameObject("EnemiesLeft");
            new GameObject("EnemiesRight");
            new GameObject("EnemyPools");
            // Test content is placed after the containers and before settings are initialised and
            // LevelRig.Build runs, so the rig is built with it in place.
            content();
            GameSettings.Instance.OnInitialize();
            new GameObject("InputManager").AddComponent<IOController>();
            LevelRig.Build();
            // A short step of time passes before the test acts on the built level.
            Run(0.1f);
        }

        private T Spawner<T>(string name, params object[] fields) where T : EnemySpawnerBase
        {
            // A fresh SpawnPoint object is appended as spawnerObject to the caller's pairs; the AT
            // wave test watches this object leave the spawner and come back.
            T spawner = Make<T>(name, fields.Concat(new object[] { "spawnerObject", new GameObject("SpawnPoint") }).ToArray());
            spawner.transform.parent = enemiesLeft.transform;
            // The wave script's MoveTo z of -20 from this z of 100 is why the wave test expects
            // its enemies at z 80.
            spawner.transform.position = new Vector3(0, 0, 100);
            return spawner;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // worldPositionStays false keeps the child's local position at zero, so every part
            // sits on its parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static Collider CameraCollider(string name)
        {
            GameObject collider = new GameObject(name);
            // The name decides top or bottom; the difficulty theory expects a bottom-named
            // collider to spawn nothing.
            collider.tag = "Colliders";
            return collider.AddComponent<BoxCollider>();
        }

        /// <summary>
        /// Entries sharing a stepNum form one step, so FireSimple and RaiseEvent both run in step
        /// 2. GoTo in step 3 sends the wave back to action 1 with repeatNum 1, so steps 1 to 3 run
        /// twice. That gives 4 shots and 4 WAVE_STEP events for two enemies. At roughly 0.5 + 2 ×
        /// 0.6 + 0.2 = 1.9 s the Shoot animation has played, and the 3 s Wait keeps them alive at
        /// the 2.2 s check before Die.
        /// </summary>
        private static readonly string WaveScript = Json("[{'stepType':'MoveTo','stepNum':0,'time':0.5,'x':0,'y':0,'z':-20,'ease':'linear','objName':''}," +
            "{'stepType':'AimPlayer','stepNum':1,'time':0.2},{'stepType':'FireSimple','stepNum':2,'time':0.2,'fireRatio':1,'cannonName':'Cannon','weaponType':'SimpleBullet0'}," +
            "{'stepType':'RaiseEvent','stepNum':2,'time':0,'eventName':'WAVE_STEP'},{'stepType':'Wait','stepNum':3,'time':0.2}," +
            "{'stepType':'GoTo','stepNum':3,'actionNum':'1','repeatNum':1},{'stepType':'PlayAnim','stepNum':4,'time':0.2,'animationName':'Shoot','objName':''}," +
            "{'stepType':'Wait','stepNum':5,'time':3},{'stepType':'Die','stepNum':6}]");

        private static string Json(string text)
        {
            // Scripts are written with single quotes so they fit in C# strings unescaped; this
            // turns them into valid JSON.
            return text.Replace('\'', '"');
        }

        private static void Hit(Component target, string tag, Transform parent = null, int times = 1)
        {
            // The object's name and tag are both the given tag; it stays in the scene after the
            // hit.
            GameObject other = new GameObject(tag);
            other.tag = tag;
            other.transform.parent = parent;
            // The same collider is sent each time, so times hits land from one object, e.g.
            // Hit(core, "PlayerWeapons", null, 3) counts as three shots.
            Collider collider = other.AddComponent<BoxCollider>();
            for (int i = 0; i < times; i++)
                target.SendMessage("OnTriggerEnter", collider);
        }

        [Fact]
        public void SpawnerTriggerSpawnsAWaveThatRunsItsSteps_ShotEnemiesGivePointsAndEnergy_TheirBulletsHitThePlayer()
        {
            AV_MK_Spawner spawner = null;
            Level("AV", AVArt(), () => spawner = Spawner<AV_MK_Spawner>("AV_Wave", "type", EnemySpawnerBase.spawnerTypes.MK1, "numEnemies", 2, "jsonInput", WaveScript));

            // The spawner starts its wave when the top camera collider leaves its trigger.
            spawner.SendMessage("OnTriggerExit", CameraCollider("LTopCameraCollider"));
            Run(2.2f);

            // Spawned enemies appear under NoScrollLeft, not under the spawner.
            AV_MK_Control[] wave = EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<AV_MK_Control>();
            Assert.Equal(2, wave.Length);
            Assert.All(wave, enemy => Assert.Equal(80f, enemy.transform.position.z, 1));
            Assert.All(wave, enemy => Assert.Equal(180f, enemy.transform.eulerAngles.y, 1));
            Assert.Equal(4, events.Count(e => e.type == "WAVE_STEP"));
            Assert.True(wave[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shoot"));
            SimpleBulletControl[] shots = EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>();
            // Two firing rounds for each of two enemies, as traced in WaveScript.
            Assert.Equal(4, shots.Length);

            // The first hit leaves the enemy alive; only the second raises ENEMY_DESTROYED.
            Hit(wave[0].EnemyColControl, "PlayerWeapons");
            Run(0.1f);
            Assert.DoesNotContain(events, e => e.type == Globals.ENEMY_DESTROYED);
            Hit(wave[0].EnemyColControl, "PlayerWeapons");
            Run(0.1f);
            EventEnemyDie died = Assert.IsType<EventEnemyDie>(Assert.Single(events, e => e.type == Globals.ENEMY_DESTROYED));
            Assert.Equal(1000f, died.pointsGiven);
            // The expected drop is one 10-energy drop and no 5-energy one.
            Assert.Single(PoolManager.Pools["Energy10"].GetComponentsInChildren<EnergyDropsController>());
            Assert.Empty(PoolManager.Pools["Energy5"].GetComponentsInChildren<EnergyDropsController>());
            Assert.Single(PoolManager.Pools["smallExplosion0"].GetComponentsInChildren<EnemyExpSmallControl>());
            // A destroyed enemy is expected back in its tier pool, no longer spawned.
            Assert.False(PoolManager.Pools["AV_MK1_ART_"].IsSpawned(wave[0].transform));

            // The other one runs on to its Die step: it explodes and goes back to its pool, giving no points.
            Run(3f);
            Assert.False(PoolManager.Pools["AV_MK1_ART_"].IsSpawned(wave[1].transform));
            Assert.Single(events, e => e.type == Globals.ENEMY_DESTROYED);

            // Parenting the player collider under ship 1 is what the test expects to see as "1" in
            // the event data.
            Hit(shots[0], "Player", LevelRig.Ship(1).transform);
            Assert.Equal("1", Assert.Single(events, e => e.type == Globals.PLAYER_COL_WEAPON).data);
            // The bullet is expected to deactivate once it hits the player.
            Assert.False(shots[0].gameObject.activeSelf);
        }

        [Fact]
        public void AWaveWhoseEnemiesAllDieGivesItsSpawnPointBackToTheSpawner()
        {
            AT_MK_Spawner spawner = null;
            // A script that waits 0.5 s and dies, so the whole wave ends without any hits.
            Level("AT", ATArt(), () => spawner = Spawner<AT_MK_Spawner>("AT_Wave", "type", EnemySpawnerBase.spawnerTypes.MK1, "numEnemies", 2,
                "jsonInput", Json("[{'stepType':'Wait','stepNum':0,'time':0.5},{'stepType':'Die','stepNum':1}]")));

            spawner.SendMessage("OnTriggerExit", CameraCollider("LTopCameraCollider"));
            Run(0.1f);
            Assert.Equal(2, EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<AT_MK_Control>().Length);
            // While the wave lives, the spawn point is expected to be parented away from the
            // spawner.
            Assert.NotSame(spawner.transform, spawner.spawnerObject.transform.parent);
            Run(1f);
            Assert.Empty(EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<AT_MK_Control>());
            // After both Die steps the spawn point is expected back under its spawner.
            Assert.Same(spawner.transform, spawner.spawnerObject.transform.parent);
        }

        private Boss02Controller Boss02()
        {
            Boss02Controller boss = null;
            // Null family, so EnemyManager gets no preload entries and no tier art.
            Level(null, null, () =>
            {
                GameObject go = new GameObject("Boss02"), core = Child(go, "Core");
                go.transform.parent = enemiesLeft.transform;
                Child(core, "core fx");
                Child(go, "Cannon");
                TextAsset entrance = Resources.Load<TextAsset>("enemies/boss02/02_boss2_entrance"), attack = Resources.Load<TextAsset>("enemies/boss02/02_boss2_attack");
                GameObject[] none = new GameObject[0];
                // The same entrance file fills all three entrance slots, and one attack file
                // serves each of the three attack lists.
                boss = LevelRig.Add<Boss02Controller>(go, "entrances", new[] { entrance, entrance, entrance }, "atacks100", new[] { attack }, "atacks66", new[] { attack },
                    "atacks33", new[] { attack }, "artGO", Child(go, "Art"), "bossCores", new[] { core }, "_collider", go.AddComponent<SphereCollider>(),
                    "_boss02Data", new Boss02Data { shield = 10, firstTransform = 6, secondTransform = 0 },
                    "appearInEffectPrefab", Prefab("AppearIn"), "appearInEffectSpawner", Child(go, "AppearAt"), "teleportEffectPrefab", Prefab("Teleport"),
                    "teleportEffectSpawner", Child(go, "TeleportAt"), "topLeftTuerrets", none, "topRightTuerrets", none, "bottomLeftTuerrets", none,
                    "bottomRightTuerrets", none, "energyBars", none,
                    "_bossCoreControllers", new[] { LevelRig.Add<Boss02CoreController>(core, "_energyBar", Child(core, "Bar"), "_animator", core.AddComponent<Animator>(),
                        "_meshCollider", core.AddComponent<MeshCollider>(), "_enemyColControl", Child(core, "Hull").AddComponent<EnemyCollisionControl>(),
                        "_coreDoors", none, "_resetableObjects", none, "_doorsDirection", 1, "_openEvent", Globals.BOSS02_OPEN_TL, "_closeEvent", Globals.BOSS02_CLOSE_TL) },
                    "_asteroidsControllers", new[] { LevelRig.Add<Boss02AsteroidSpawnerController>(Child(go, "Asteroids"), "_spawners", new[] { Child(go, "Rock") },
                        "_transformAttackRate", new[] { 0.5f, 0.5f }) });
            });
            return boss;
        }

        private bool AsteroidsFired()
        {
            // Relies on the AsteroidBullet type set on the Asteroid prefab in the constructor.
            return EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>().Any(shot => shot.weaponType == EnemyWeaponsManager.EnemyWeapons.AsteroidBullet);
        }

        [Fact]
        public void Boss02RunsItsScript_ChangesPhaseWithItsShield_AndItsDeathEndsTheLevel()
        {
            Boss02Controller boss = Boss02();
            EnemyCollisionControl core = boss.GetComponentInChildren<EnemyCollisionControl>();

            // Bosses start on OnTriggerEnter of the camera collider, unlike wave spawners which
            // use OnTriggerExit.
            boss.SendMessage("OnTriggerEnter", CameraCollider("LTopCameraCollider"));
            Run(1f);
            Assert.NotEmpty(EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>());
            // Three hits leave the shield above its first threshold, so no asteroids are expected
            // yet.
            Hit(core, "PlayerWeapons", null, 3);
            Run(3f);
            Assert.False(AsteroidsFired());
            // Down to the first threshold: when the attack ends the special attack (asteroids) runs, then the next phase.
            Hit(core, "PlayerWeapons");
            Run(3f);
            Assert.True(AsteroidsFired());
            Assert.DoesNotContain(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);

            // Time passes before the final hits so the boss has moved past its phase change.
            Run(19.5f);
            Hit(core, "PlayerWeapons", null, 6);
            Run(1f);
            // Only one end-level kill event is expected for the single boss.
            Assert.Single(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            Run(3.5f);
            Assert.Contains(events, e => e.type == Globals.LEVEL_ENDED);
        }

        private static Boss01Controller Boss01Side(GameObject side, GameObject otherSide, bool master)
        {
            // Each half gets its own ring, cannon and Gun child; the Gun name matches
            // centralCannonNames.
            GameObject ring = Child(side, "Ring"), cannon = Child(side, "Cannon");
            ring.AddComponent<Boss01OutRingTrigger>();
            Child(ring, "RingMesh").AddComponent<MeshFlashController>();
            Child(cannon, "Gun");
            // Each half names the other as otherSide, and only the half built with master true is
            // the master side; both read the same script file.
            return LevelRig.Add<Boss01Controller>(side, "otherSide", otherSide, "isMasterSide", master, "artObject", Child(side, "Art"), "CentralCannon", Child(side, "Laser"),
                "regCannon", cannon, "ringGameObject", ring, "LifeBar", Child(side, "Bar").AddComponent<UnityEngine.UI.Image>(), "confFileName", "enemies/boss01/01_boss1_attack",
                "lasersCannons", new GameObject[0], "InnerTriggerController", Child(side, "Core").AddComponent<Boss01InnerRingTrigger>(),
                "centralCannonNames", new[] { "Gun" }, "objectsToReset", new GameObject[0]);
        }

        [Fact]
        public void Boss01HalvesRunTheirScriptOnOneSharedLifeAndBothEndTheLevelWhenItIsGone()
        {
            Boss01Controller left = null, right = null;
            Level(null, null, () =>
            {
                GameObject boss = Child(enemiesLeft, "Boss01"), leftGO = Child(boss, "LeftSide"), rightGO = Child(boss, "RightSide");
                // The halves are cross-linked, left as master and right as the other side.
                left = Boss01Side(leftGO, rightGO, true);
                right = Boss01Side(rightGO, leftGO, false);
            });

            left.SendMessage("OnTriggerEnter", CameraCollider("LTopCameraCollider"));
            Run(1.2f);
            // The boss's parent, not the half itself, is expected to have moved to z -10.
            Assert.Equal(-10f, left.transform.parent.localPosition.z, 1);
            Assert.Equal(4, EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>().Length);
            // 600 + 400 = 1000 hits spread over both halves are expected to leave the boss alive.
            Hit(left.GetComponentInChildren<Boss01InnerRingTrigger>(), "PlayerWeapons", null, 600);
            Hit(right.GetComponentInChildren<Boss01InnerRingTrigger>(), "PlayerWeapons", null, 400);
            Run(0.2f);
            Assert.DoesNotContain(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            // The 1001st hit on either half is expected to end it, raising one kill event per
            // half.
            Hit(right.GetComponentInChildren<Boss01InnerRingTrigger>(), "PlayerWeapons");
            Run(0.2f);
            Assert.Equal(2, events.Count(e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY));
            Run(3.5f);
            Assert.Contains(events, e => e.type == Globals.LEVEL_ENDED);
        }

        private static Boss04Step1Controller Boss04Side(GameObject side, Boss04Step1Controller master)
        {
            Child(side, "Cannon");
            // _otherSideController takes the master argument, so the side built with a controller
            // there links to the one built with null.
            return LevelRig.Add<Boss04Step1Controller>(side, "_bossSpawner", Child(side, "Spawner").AddComponent<Boss04Step1Spawner>(), "_otherSideController", master,
                "_transformShield", 5f, "_attacksFiles", new[] { Resources.Load<TextAsset>("enemies/boss04/04_boss4_step1_attack") },
                "_enemyColControl", Child(side, "Hull").AddComponent<EnemyCollisionControl>(), "_shieldElements", new[] { Child(side, "Plate") },
                "_explosions", new[] { Child(side, "Blast0"), Child(side, "Blast1") }, "_energyBar", Child(side, "Bar"));
        }

        [Fact]
        public void Boss04FirstStepRunsItsAttacksOnTheOpenSideAndItsDeathLetsTheCamerasGoOn()
        {
            Boss04Step1Controller master = null, slave = null;
            Level(null, null, () =>
            {
                // The right side is built first with null so it can be passed to the left one.
                slave = Boss04Side(Child(enemiesLeft, "Boss04Right"), null);
                master = Boss04Side(Child(enemiesLeft, "Boss04Left"), slave);
            });

            master.GetComponentInChildren<Boss04Step1Spawner>().SendMessage("OnTriggerEnter", CameraCollider("LTopCameraCollider"));
            Run(3.5f);
            Assert.Equal(-10f, master.transform.localPosition.z, 1);
            Assert.Equal(2, EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>().Length);
            // Five hits on a shield of 5 leave it alive, with scrolling held at zero.
            Hit(master.GetComponentInChildren<EnemyCollisionControl>(), "PlayerWeapons", null, 5);
            Run(1f);
            Assert.True(master.gameObject.activeSelf);
            Assert.Equal(0f, DimensionDrive.Cameras.CameraManager.Instance.scrollSpeed);
            // The sixth hit is expected to take down both sides and resume scrolling.
            Hit(master.GetComponentInChildren<EnemyCollisionControl>(), "PlayerWeapons");
            Run(1f);
            Assert.False(master.gameObject.activeSelf || slave.gameObject.activeSelf);
            Assert.Equal(2, PoolManager.Pools["bigExplosion0"].GetComponentsInChildren<EnemyExpBigControl>().Length);
            Assert.True(DimensionDrive.Cameras.CameraManager.Instance.scrollSpeed > 0);
        }

        private static Boss04Step2Controller Boss04FinalSide(GameObject side, Boss04Step2Controller other)
        {
            GameObject appear = Child(side, "Appear"), animated = Child(appear, "BossAnim"), core = Child(side, "Core");
            Animator animator = animated.AddComponent<Animator>();
            // The animator starts in Idle and has a transition between FinallBossAppear and Idle.
            animator.runtimeAnimatorController = new RuntimeAnimatorController { entryState = "Idle" };
            animator.runtimeAnimatorController.AddTransition("FinallBossAppear", "Idle");
            Child(side, "Cannon");
            // Builds a one-file attack array from the step2 file name suffix.
            Func<string, TextAsset[]> attack = name => new[] { Resources.Load<TextAsset>("enemies/boss04/04_boss4_step2_" + name) };
            return LevelRig.Add<Boss04Step2Controller>(side, "_animator", animator, "_otherSideController", other, "_animationController", animated.AddComponent<Boss04Step2AnimController>(),
                "_coreController", LevelRig.Add<Boss04Step2CoreController>(core, "_shieldElements", new[] { Child(core, "Plate") }),
                "_enemyColControl", new[] { Child(side, "Hull").AddComponent<EnemyCollisionControl>() }, "_explosions", new[] { Child(side, "Blast") },
                "_cannonsControllers", new Boss04Step2CannonsController[0], "_bossSpawner", Child(side, "Spawner").AddComponent<Boss04Step1Spawner>(),
                "_energyBar", Child(side, "Bar"), "_artGO", Child(side, "Art"), "_bossFlor", new GameObject[0], "_animatorGO", animated,
                "_transformsData", new[] { new TransformData { transformsShield = 700, transformAttacks = attack("attack1") }, new TransformData { transformsShield = 0, transformAttacks = attack("attack2") } });
        }

        [Fact]
        public void Boss04FinalStepAppears_FiresInItsSecondTransformation_AndItsDeathEndsTheLevel()
        {
            Boss04Step2Controller master = null;
            Level(null, null, () =>
            {
                master = Boss04FinalSide(Child(enemiesLeft, "Boss04FinalLeft"), null);
                // Each side needs the other, so the second is linked into the master after both
                // exist; the right side keeps null.
                SetField(master, "_otherSideController", Boss04FinalSide(Child(enemiesLeft, "Boss04FinalRight"), null));
            });
            EnemyCollisionControl core = master.GetComponentInChildren<EnemyCollisionControl>();

            master.GetComponentInChildren<Boss04Step1Spawner>().SendMessage("OnTriggerEnter", CameraCollider("LTopCameraCollider"));
            Run(1.5f);
            // After these hits no shots are expected for 0.5 s, then shots are expected once the
            // next transformation is under way.
            Hit(core, "PlayerWeapons", null, 301);
            Run(0.5f);
            Assert.Empty(EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>());
            Run(1f);
            Assert.NotEmpty(EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>());
            Hit(core, "PlayerWeapons", null, 700);
            Run(1f);
            // A single destroyed event is expected, carrying the points shown.
            Assert.Equal(700000f, Assert.IsType<EventEnemyDie>(Assert.Single(events, e => e.type == Globals.ENEMY_DESTROYED)).pointsGiven);
            Assert.Single(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);
        }

        private static Boss03CoreController Boss03Part(GameObject boss, string name, List<Boss03SideController> sides)
        {
            // The side controller goes into the shared list and the core controller is returned;
            // both live under the same part.
            GameObject part = Child(boss, name), core = Child(part, "Core");
            sides.Add(LevelRig.Add<Boss03SideController>(part, "_bossCore", core, "_leftArm", Child(part, "LeftArm"), "_rightArm", Child(part, "RightArm"),
                "_shield", Child(part, "Shield"), "_armsColControl", new[] { Child(part, "Arm").AddComponent<EnemyCollisionControl>() }, "_cannonsFX", new GameObject[0],
                "_cannons", new[] { Child(part, "Gun") }, "_fxList", new[] { Child(part, "FX") }, "_explosionsGO", new[] { Child(part, "Blast") }));
            // Only the core's collision object is named Hull; the arm's is named Arm, which the
            // filter below leaves out.
            return LevelRig.Add<Boss03CoreController>(core, "_blueCore", Child(core, "Blue"), "_redCore", Child(core, "Red"), "_greyCore", Child(core, "Grey"),
                "_enemyColControl", Child(core, "Hull").AddComponent<EnemyCollisionControl>());
        }

        [Fact]
        public void Boss03RunsItsScripts_ChangesPhaseWithItsShield_AndItsDeathEndsTheLevel()
        {
            Boss03Controller boss = null;
            Level(null, null, () =>
            {
                GameObject go = Child(enemiesLeft, "Boss03");
                Child(go, "Cannon");
                List<Boss03SideController> sides = new List<Boss03SideController>();
                // Part order TL, TR, BL, BR sets the hulls order below, since
                // GetComponentsInChildren walks the hierarchy in child order.
                Boss03CoreController[] cores = new[] { "Boss_3_TL", "Boss_3_TR", "Boss_3_BL", "Boss_3_BR" }.Select(name => Boss03Part(go, name, sides)).ToArray();
                Func<string, TextAsset[]> file = name => new[] { Resources.Load<TextAsset>("enemies/boss03/03_boss3_" + name) };
                // Shield 10, so 11 hits are enough to pass a transformation on an open core.
                Boss03TransformationData top = new Boss03TransformationData { _appearFile = file("appear")[0], _attacksLeftFiles = file("attackL"), _attacksRightFiles = file("attackR"), _shield = 10 };
                // The first two transformations share the top data; the third has no appear file
                // and uses the right attack for both sides.
                boss = LevelRig.Add<Boss03Controller>(go, "_transformationsData", new[] { top, top, new Boss03TransformationData { _attacksLeftFiles = file("attackR"), _attacksRightFiles = file("attackR"), _shield = 10 } },
                    "_bossSideControllers", sides.ToArray(), "_bossCoreControllers", cores, "_spawnerCollider", go.AddComponent<BoxCollider>(),
                    "_appearGO", new[] { Child(go, "Appear") }, "energyBars", Enumerable.Range(0, 4).Select(i => Child(go, "Bar" + i)).ToArray());
            });
            // The true argument includes inactive objects, so all four cores are found whatever
            // their state: hulls[0] TL, [1] TR, [2] BL, [3] BR.
            EnemyCollisionControl[] hulls = boss.GetComponentsInChildren<EnemyCollisionControl>(true).Where(hull => hull.name == "Hull").ToArray();
            // The first child of Bar0, which the test watches hide during a transformation and
            // return after it.
            GameObject bar = boss.transform.Find("Bar0").GetChild(0).gameObject;

            boss.SendMessage("OnTriggerEnter", CameraCollider("LTopCameraCollider"));
            Run(2f);
            Assert.NotEmpty(EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<SimpleBulletControl>());
            // Hits count only on the cores the script opened (top): the first shield gives way there, the left side runs its super attack, then the second transformation opens them again.
            Hit(hulls[2], "PlayerWeapons", null, 11);
            Assert.True(bar.activeSelf);
            Hit(hulls[0], "PlayerWeapons", null, 11);
            Run(1f);
            Assert.False(bar.activeSelf);
            Run(2.5f);
            Assert.True(bar.activeSelf);
            // The second shield gone, the right super attack ends with the top sides exploding and the bottom cores open for the third.
            Hit(hulls[1], "PlayerWeapons", null, 11);
            Run(3.2f);
            // Two big explosions are expected, one for each top side.
            Assert.Equal(2, PoolManager.Pools["bigExplosion0"].GetComponentsInChildren<EnemyExpBigControl>().Length);
            Run(4.3f);
            Assert.DoesNotContain(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            // The last bottom core, hit past its shield, is expected to end the boss.
            Hit(hulls[3], "PlayerWeapons", null, 11);
            Run(2.5f);
            Assert.Single(events, e => e.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            Run(3.5f);
            Assert.Contains(events, e => e.type == Globals.LEVEL_ENDED);
        }

        [Theory]
        [InlineData("AF_MK3", 220f)]
        [InlineData("AB_MK3", 320f)]
        [InlineData("AT_MK3", 920f)]
        [InlineData("AJ_MK2", 1110f)]
        public void EachEnemyTierReadsTheDataOfItsFamilyAndTier(string enemy, float points)
        {
            // Configuration is loaded before the data is built, so the tier lookup has something
            // to read.
            EnemyConfiguration.Instance.Load();
            EnemyDataManager.Instance.BuildEnemies();
            Assert.Equal(points, EnemyDataManager.Instance.GetDataForEnemy(enemy).pointsGiven);
        }

        [Theory]
        [InlineData("{'stepType':'Wait','stepNum':0,'time':1},{'stepType':'MoveTo','stepNum':0,'objName':''},{'stepType':'GoTo','stepNum':1,'actionNum':'0'}",
            "0:EnemyWaitAction,EnemyMoveTo 1:EnemyGoToAction")]
        [InlineData("{'stepType':'Unknown','stepNum':0},{'stepType':'Wait','stepNum':2}", "2:EnemyWaitAction")]
        [InlineData("{'stepType':'RaiseEvent','stepNum':0,'eventName':'WaitOver'}", "0:EnemyWaitAction")]
        public void StepParserGroupsConsecutiveStepNumsAndTakesTheFirstKeywordFoundAsTheKind(string steps, string expected)
        {
            var actions = DimensionDrive.Enemies.EnemyActions.Data.EnemyActionBuilder.BuildActionListFromJson(Json("[" + steps + "]"), new GameObject("Enemy"), null);
            // Formats the parsed steps as "key:Type,Type" joined by spaces, to compare them
            // against the expected text.
            Assert.Equal(expected, string.Join(" ", actions.Select(step => step.Key + ":" + string.Join(",", step.Value.Select(a => a.GetType().Name)))));
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(2, 3)]
        public void GoToRunsItsLoopAgainRepeatNumTimesThenGoesOn(int repeats, int runs)
        {
            // Actions report back through manager.OnActionFinished, passed to the builder, and
            // OnManagerFinished is set before the start.
            var manager = DimensionDrive.Enemies.Actions.EnemyActionManager.create();
            bool finished = false;
            manager.OnManagerFinished = () => finished = true;
            manager.ActionsList = DimensionDrive.Enemies.EnemyActions.Data.EnemyActionBuilder.BuildActionListFromJson(Json("[{'stepType':'Wait','stepNum':0,'time':0.2}," +
                "{'stepType':'RaiseEvent','stepNum':1,'eventName':'WAVE_STEP'},{'stepType':'GoTo','stepNum':1,'actionNum':'0','repeatNum':" + repeats + "}]"),
                new GameObject("Enemy"), manager.OnActionFinished);
            manager.OnManagerStart();
            Run(1f);
            // runs = repeats + 1: repeatNum 0 runs the loop once, 2 runs it three times, and the
            // manager still finishes.
            Assert.Equal(runs, events.Count(e => e.type == "WAVE_STEP"));
            Assert.True(finished);
        }

        [Theory]
        [InlineData(27f, 1, 2)]
        [InlineData(10f, 0, 1)]
        [InlineData(4f, 0, 0)]
        public void EnergySplitsIntoTheLargestDropsFirstAndLosesWhatIsLeftBelowTheSmallest(float energy, int fives, int tens)
        {
            // The game core is initialised before any drop is spawned.
            GameCore.Instance.Initialize();
            // E.g. 27 energy is expected to give two 10s and one 5, with 2 lost; 10 gives one 10;
            // 4 gives nothing.
            EnemyEnergyDropsManager.Instance.OnSpawnEnergyDrop(new GameObject("Wreck").transform, energy);
            Assert.Equal(fives, PoolManager.Pools["Energy5"].GetComponentsInChildren<EnergyDropsController>().Length);
            Assert.Equal(tens, PoolManager.Pools["Energy10"].GetComponentsInChildren<EnergyDropsController>().Length);
        }

        [Theory]
        [InlineData(GameSettings.DIFFICULTY_MODES.NORMAL, "LTopCameraCollider", 1)]
        [InlineData(GameSettings.DIFFICULTY_MODES.EASY | GameSettings.DIFFICULTY_MODES.HARD, "LTopCameraCollider", 0)]
        [InlineData(GameSettings.DIFFICULTY_MODES.NORMAL, "LBottomCameraCollider", 0)]
        public void SpawnerSpawnsOncePerLifeForItsDifficultiesAndNotOnBottomColliders(GameSettings.DIFFICULTY_MODES modes, string collider, int spawned)
        {
            AV_MK_Spawner spawner = null;
            Level("AV", AVArt(), () => spawner = Spawner<AV_MK_Spawner>("AV_Wave", "modesIncluded", modes, "jsonInput", WaveScript));
            // The mode is set after Level, so it is what the spawner sees when triggered.
            GameSettings.Instance.difficultyMode = GameSettings.DIFFICULTY_MODES.NORMAL;

            // Two exits are sent, and the test expects the same count as from a single one.
            spawner.SendMessage("OnTriggerExit", CameraCollider(collider));
            spawner.SendMessage("OnTriggerExit", CameraCollider(collider));
            Run(0.1f);
            Assert.Equal(spawned, EnemyManager.Instance.NoScrollLeft.GetComponentsInChildren<AV_MK_Control>().Length);
        }
    }
}
