using System;
using System.Linq;
using System.Reflection;
using DimensionDrive.Cameras;
using DimensionDrive.Explosions;
using DimensionDrive.Level;
using DimensionDrive.Player;
using DimensionDrive.UI;
using DimensionDrive.Weapons.Player;
using UnityEngine;

namespace DimensionDrive.Tests
{
    /// <summary>
    /// What a level scene and its prefabs hold, named and wired as the code looks them up: cameras and their
    /// manager, the no-scroll sides, the weapon manager, both ship prefabs, the blinds, the pause menu and the
    /// level's own LevelLoader and LevelController. Build it while the level scene loads (the engine wakes
    /// scene objects in the order made). Owned by the level tests: reuse it, do not edit it.
    /// </summary>
    internal class LevelRig
    {
        public GameObject LeftGameGroup, RightGameGroup, LeftGameCam, EnemiesLeft, EnemiesRight;
        /// <summary>
        /// Where the blinds' animations send their events (OnAnimationStarted, OnAnimationEnded).
        /// </summary>
        public GameObject BlindsEvents, DeadBlindsEvents;

        /// <summary>
        /// The live ship of a player (the prefab's copy, made by LevelLoader).
        /// </summary>
        public static PlayerControl Ship(int playerNum)
        {
            return UnityEngine.Object.FindObjectsOfType<PlayerControl>().First(p => p.playerNum == playerNum);
        }

        /// <summary>
        /// The managers that the scenes before the level made and kept across loads (make them before the level
        /// loads; Build makes those still missing): pools of blank prefabs, the weapons in enum order.
        /// </summary>
        public static void Managers()
        {
            Manager<EnemyManager>();
            Manager<EnemyWeaponsManager>();
            Manager<ExplosionsManager>("smallExplosions", new[] { Prefab<EnemyExpSmallControl>("SmallExplosion") },
                "medExplosions", new[] { Prefab<EnemyExpMedControl>("MedExplosion") }, "bigExplosions", new[] { Prefab<EnemyExpBigControl>("BigExplosion") },
                "playerExplosion", Prefab<PlayerExpControl>("PlayerExplosion"), "bossExplosion", Prefab<BossExpControl>("BossExplosion"));
            Manager<DimensionDrive.Enemies.EnergyDrops.EnemyEnergyDropsManager>();
            Manager<EffectsManager>();
            Manager<DimensionDrive.Audio.DDSoundManager>();
            // Weapons: one entry per type in enum order, and a blank bullet prefab for every pool.
            PlayerWeaponManager.WeaponsData[] weapons = Enumerable.Range(1, 10).Select(i => new PlayerWeaponManager.WeaponsData
            { weaponType = (PlayerWeaponManager.PlayerWeaponsTypes)i, consume = 0.1f, cool_down = 0.2f, preloadAmount = 2, speed = 1, damage = 1 }).ToArray();
            object bullets = new PlayerWeaponManager.WeaponsPrefabs();
            foreach (FieldInfo f in bullets.GetType().GetFields())
                f.SetValue(bullets, Resources.Load<GameObject>("Bullet" + f.Name));
            GameObject go = new GameObject("PlayerWeapons");
            if (UnityEngine.Object.FindObjectOfType<PlayerWeaponManager>() == null)
                Add<PlayerWeaponManager>(go, "weaponsConfiguration", weapons, "weaponPoolsGO", Child(go, "WeaponPools"),
                    "p1WeaponsPrefabs", bullets, "p2WeaponsPrefabs", bullets);
        }

        /// <summary>
        /// The level shell scene ("LevelAsyncLoader"): its input manager and the loader that adds the level.
        /// </summary>
        public static void Shell()
        {
            Add<IOController>(new GameObject("InputManager")).gameObject.AddComponent<DimensionDrive.Input.ControllersDetection>();
            Add<LevelAsyncLoader>(new GameObject("LevelAsyncLoader"));
        }

        /// <summary>
        /// The level scene. _content adds what a test needs besides (spawners under EnemiesLeft/EnemiesRight, HUD,
        /// comics) before the level's loaders wake.
        /// </summary>
        public static LevelRig Build(int finalEnemies = 1, Action<LevelRig> _content = null)
        {
            LevelRig rig = new LevelRig();
            Managers();

            // Cameras: a scrolling group per side, its camera on that half of the screen.
            GameObject bg = new GameObject("BackgroundCams");
            rig.LeftGameGroup = new GameObject("LeftGameCams");
            rig.RightGameGroup = new GameObject("RightGameCams");
            rig.LeftGameCam = CameraIn(rig.LeftGameGroup, 0f);
            GameObject rightGameCam = CameraIn(rig.RightGameGroup, 0.5f);
            GameObject leftBG = new GameObject("LeftBGCams"), rightBG = new GameObject("RightBGCams");
            GameObject leftBGCam = CameraIn(leftBG, 0f), rightBGCam = CameraIn(rightBG, 0.5f);
            leftBG.transform.parent = bg.transform;
            rightBG.transform.parent = bg.transform;
            CameraShakeControl shake = Add<CameraShakeControl>(new GameObject("CameraShake"), "leftBGCameraGO", leftBGCam,
                "rightBGCameraGO", rightBGCam, "leftGameCameraGO", rig.LeftGameCam, "rightGameCameraGO", rightGameCam);
            Add<CameraManager>(new GameObject("CameraManager"), "cameraShakeControl", shake,
                "leftBGCamera", leftBGCam.GetComponent<Camera>(), "leftBGCameraGO", leftBGCam, "leftBGCamsGroupGO", leftBG,
                "rightBGCamera", rightBGCam.GetComponent<Camera>(), "rightBGCameraGO", rightBGCam, "rightBGCamsGroupGO", rightBG,
                "leftGameCamera", rig.LeftGameCam.GetComponent<Camera>(), "leftGameCameraGO", rig.LeftGameCam, "leftGameGroupCameraGO", rig.LeftGameGroup,
                "rightGameCamera", rightGameCam.GetComponent<Camera>(), "rightGameCameraGO", rightGameCam, "rightGameGroupCameraGO", rig.RightGameGroup,
                "leftCamSpeedObj", new GameObject("LeftSpeedFX"), "rightCamSpeedObj", new GameObject("RightSpeedFX"));
            rig.LeftGameGroup.AddComponent<CameraScroll>();
            rig.RightGameGroup.AddComponent<CameraScroll>();

            // The sides that do not scroll: they follow the game cameras along z.
            GameObject noScroll = new GameObject("NoScrollObjects");
            FollowGameCams left = Add<FollowGameCams>(Child(noScroll, "NoScrollLeft"), "isLeft", true, "axisEnabled", Vector3.forward);
            FollowGameCams right = Add<FollowGameCams>(Child(noScroll, "NoScrollRight"), "isLeft", false, "axisEnabled", Vector3.forward);
            Add<NoScrollObjects>(noScroll, "_leftGO", left.gameObject, "_rightGO", right.gameObject, "_left", left, "_right", right);

            // Blinds: the level opens them, the persistent ones close them, the death ones offer retry or menu.
            Add<BlindOpenControl>(new GameObject("BlindsOpen"), "eventName", Globals.BLINDS_OPENED, "panel", new GameObject("Panel"),
                "blindsAnimator", Animated("OpenAnim", "Idle"), "_loadingGO", new GameObject("Loading"));
            rig.BlindsEvents = new GameObject("BlindsEvents");
            Add<BlindCloseControl>(new GameObject("Blinds"), "_panel", new GameObject("Panel"), "_spinner", new GameObject("Spinner"),
                "_blindsAnimator", Animated("Idle", null), "blindsEvents", rig.BlindsEvents.AddComponent<BlindCloseEventsControl>(),
                "_eventDefaultName", Globals.BLINDS_CLOSED);
            rig.DeadBlindsEvents = new GameObject("DeadBlindsEvents");
            Add<BlindCloseControlDead>(new GameObject("BlindsDead"), "retrySelector", new GameObject("Retry"), "levelReportSelector", new GameObject("ToMenu"),
                "panel", new GameObject("Panel"), "blindsAnimator", Animated("Idle", null), "_eventDefaultName", Globals.BLINDS_CLOSED,
                "blindsEvents", rig.DeadBlindsEvents.AddComponent<BlindCloseEventsControl>(), "loading", new GameObject("Loading"), "menuText", new GameObject("Menu"));

            Add<PauseMenuLogic>(new GameObject("PauseMenu"), "selectors", Enumerable.Range(0, 4).Select(i => new GameObject("Selector" + i)).ToArray(), "container", new GameObject("PauseContainer"),
                "continueButton", new GameObject("Continue"), "restartButton", new GameObject("Restart"), "exitButton", new GameObject("Exit"),
                "controllersButtons", new GameObject("Controllers"), "statesOrder", PauseOrder());

            rig.EnemiesLeft = new GameObject("EnemiesLeft");
            rig.EnemiesRight = new GameObject("EnemiesRight");
            new GameObject("EnemyPools");
            if (_content != null)
                _content(rig);
            Add<LevelLoader>(new GameObject("LevelLoader"), "_player1GO", ShipPrefab(1), "_player2GO", ShipPrefab(2), "finalBossCommics", new GameObject[0]);
            Add<LevelController>(new GameObject("LevelController"), "finalEnemiesCount", Enumerable.Repeat(finalEnemies, 13).ToArray());
            new GameObject("LevelWasLoaded").AddComponent<DimenionDrive.Level.OnLevelWasLoaded>();
            return rig;
        }

        /// <summary>
        /// The pause menu's entries in their plain order: continue, restart, exit, controller.
        /// </summary>
        private static Array PauseOrder()
        {
            Type states = typeof(PauseMenuLogic).GetNestedType("PAUSE_STATES", BindingFlags.NonPublic);
            Array order = Array.CreateInstance(states, 4);
            for (int i = 0; i < 4; i++)
                order.SetValue(Enum.ToObject(states, i), i);
            return order;
        }

        /// <summary>
        /// A ship prefab: the rig's root, and under it the object with PlayerControl and every part it names.
        /// </summary>
        private static GameObject ShipPrefab(int playerNum)
        {
            GameObject root = Resources.Load<GameObject>("Player" + playerNum);
            if (root.transform.childCount > 0)
                return root;
            GameObject ship = Child(root, "PlayerControl");
            GameObject mesh = Child(ship, "SpaceShip");
            Child(mesh, "Plane008").AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(1, 1);
            Child(mesh, "SideWings");
            Child(mesh, "ShootFX");
            Child(Child(mesh, "Thursters"), "ThrusterEffect");
            GameObject hint = Child(ship, "PlayerHint");
            Child(hint, "CenterPoint");
            GameObject land = Child(hint, "LandEffect");
            land.AddComponent<Animator>();
            Child(land, "Plane008").AddComponent<MeshRenderer>();
            GameObject main = Child(ship, "MainThruster");
            main.AddComponent<Animator>();
            main.AddComponent<EnginesControler>();
            Child(main, "MainThruster").AddComponent<ParticleSystem>();
            GameObject lateral = Child(ship, "LateralThrusters");
            lateral.AddComponent<Animator>();
            lateral.AddComponent<EnginesLateralControler>();
            GameObject shield = Child(ship, "Shield");
            Child(shield, "ShieldArt").AddComponent<Animator>();
            GameObject cannons = Child(ship, "Cannons");
            GameObject appear = Child(ship, "AppearIn");
            Set(ship.AddComponent<PlayerControl>(), "playerNum", playerNum, "playerHint", hint.transform, "mainThurster", main.transform,
                "lateralThursters", lateral.transform, "ShieldController", shield.AddComponent<ShieldIndicator>(),
                "DashEffect", Child(ship, "DashEffect"), "shipAnimator", ship.AddComponent<Animator>(),
                "PlayerTrigger", ship.AddComponent<PlayerTrigger>(), "spaceShipGO", mesh, "playerHintGO", hint, "playerCannonsGO", cannons,
                "playerCannons", Enumerable.Range(0, 7).Select(i => Child(cannons, "Cannon" + i)).ToArray(),
                "warningHintControl", Child(hint, "WarningHint").AddComponent<PlayerWarningHintControl>(),
                "jumpWarningHintGO", Child(ship, "JumpWarning"), "appearInGo", appear, "appearAnim", appear.AddComponent<Animator>());
            return root;
        }

        /// <summary>
        /// A manager as its scene holds it, unless one is alive already: each empty inspector field gets a blank
        /// prefab, a helper component or a list of three such entries.
        /// </summary>
        public static void Manager<T>(params object[] fieldsAndValues) where T : Component
        {
            if (UnityEngine.Object.FindObjectOfType<T>() != null)
                return;
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            Fill(Set(go.AddComponent<T>(), fieldsAndValues), go);
            go.SetActive(true);
        }

        private static object Fill(object target, GameObject owner)
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(target) == null)
                        f.SetValue(target, Blank(f.FieldType, f.Name, owner));
            return target;
        }

        private static object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject))
                return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return Child(owner, name).AddComponent(type);
            if (type == typeof(int))
                return 1;
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Namespace != "UnityEngine")
                return Fill(Activator.CreateInstance(type), owner);
            Type element = type.GetElementType();
            if (element == null || Blank(element, name, owner) == null)
                return null;
            Array list = Array.CreateInstance(element, 3);
            for (int i = 0; i < 3; i++)
                list.SetValue(Blank(element, name + i, owner), i);
            return list;
        }

        /// <summary>
        /// A blank prefab holding the script its users look for on each copy, its inspector fields filled.
        /// </summary>
        public static GameObject Prefab<T>(string name) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            if (prefab.GetComponent<T>() == null)
                Fill(prefab.AddComponent<T>(), prefab);
            return prefab;
        }

        private static GameObject CameraIn(GameObject group, float x)
        {
            GameObject go = Child(group, group.name.Replace("Cams", "Camera"));
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 100f;
            cam.rect = new Rect(x, 0f, 0.5f, 1f);
            return go;
        }

        /// <summary>
        /// An animator whose first state moves on to the next when its 1 s clip ends.
        /// </summary>
        private static Animator Animated(string state, string next)
        {
            Animator anim = new GameObject("BlindsArt").AddComponent<Animator>();
            anim.runtimeAnimatorController = new RuntimeAnimatorController { entryState = "Idle" };
            if (next != null)
                anim.runtimeAnimatorController.AddTransition(state, next);
            return anim;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Adds a script with its inspector fields set before it wakes.
        /// </summary>
        public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            T script = Set(go.AddComponent<T>(), fieldsAndValues);
            go.SetActive(active);
            return script;
        }

        private static T Set<T>(T target, params object[] fieldsAndValues)
        {
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                FieldInfo field = null;
                for (Type type = target.GetType(); field == null; type = type.BaseType)
                    field = type.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, fieldsAndValues[i + 1]);
            }
            return target;
        }
    }
}
