using System.Collections.Generic;
using System.Linq;
using DimensionDrive.Core.GameLogic.Interfaces;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Core.GameLogic
{
    /// <summary>
    /// Drives the objects registered with it from one hidden engine object that survives scene
    /// loads: their per-frame and fixed-step updates (held while GameCore says the game is paused),
    /// their return to the start state and their reaction to the player's death. Plain classes
    /// also run their coroutines on it.
    /// </summary>
    public class GameLogic : MonoBehaviour
    {
        /// <summary>
        /// The spawners' name for the player's in-play state.
        /// </summary>
        public static class PLAYING_STATE
        {
            public const PlayerData.PLAYING_STATES RUNNING = PlayerData.PLAYING_STATES.PLAYING;
        }

        private static GameLogic instance;

        private readonly List<IUpdatableObject> updatableObjects = new List<IUpdatableObject>();
        private readonly List<IUpdatableObject> fixedUpdatableObjects = new List<IUpdatableObject>();
        private readonly List<IInitializableObject> initializableObjects = new List<IInitializableObject>();
        private readonly List<IResetableObject> resetableObjects = new List<IResetableObject>();

        /// <summary>
        /// The pause flag as last seen, so a change of GameCore.IsGamePaused is noticed once.
        /// </summary>
        private bool isPaused;

        public static GameLogic Instance
        {
            get
            {
                // The engine's null test also catches an instance destroyed with its object.
                if (instance == null)
                {
                    GameObject go = new GameObject("GameLogic");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<GameLogic>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
        }

        private void OnDestroy()
        {
            EventManager.Instance.RemoveEventListener(Globals.PLAYER_DIED, OnEvent);
            EventManager.Instance.RemoveEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
            EventManager.Instance.RemoveEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
        }

        private void Update()
        {
            if (IsPaused())
                return;
            OnUpdateObjects(updatableObjects);
        }

        private void FixedUpdate()
        {
            if (IsPaused())
                return;
            OnUpdateObjects(fixedUpdatableObjects);
        }

        #region Logic

        /// <summary>
        /// Readies the logic for a new scene: registrations whose engine object was destroyed with
        /// the previous scene are dropped, the rest (persistent managers) stay.
        /// </summary>
        public void OnInitializeLogic()
        {
            updatableObjects.RemoveAll(ObdaRex.Utils.IsDestroyed);
            fixedUpdatableObjects.RemoveAll(ObdaRex.Utils.IsDestroyed);
            initializableObjects.RemoveAll(ObdaRex.Utils.IsDestroyed);
            resetableObjects.RemoveAll(ObdaRex.Utils.IsDestroyed);
        }

        /// <summary>
        /// Puts every initializable object back to its start state (pools emptied, bosses and level
        /// elements rewound). Runs on leaving a level and on each level restart.
        /// </summary>
        public void OnResetLogic()
        {
            ForEachRegistered(initializableObjects, initializable => initializable.OnInitializeBase());
        }

        /// <summary>
        /// Forgets every registration and stops the coroutines run here, for scenes that start from
        /// nothing.
        /// </summary>
        public void OnCleanUpLoginc()
        {
            StopAllCoroutines();
            updatableObjects.Clear();
            fixedUpdatableObjects.Clear();
            initializableObjects.Clear();
            resetableObjects.Clear();
        }

        #endregion

        #region Registration

        public void RegisterUpdatableObject(IUpdatableObject _updatable)
        {
            AddOnce(updatableObjects, _updatable);
        }

        public void UnRegisterUpdatableObject(IUpdatableObject _updatable)
        {
            updatableObjects.Remove(_updatable);
        }

        public void RegisterFixedUpdatableObject(IUpdatableObject _updatable)
        {
            AddOnce(fixedUpdatableObjects, _updatable);
        }

        public void UnRegisterFixedUpdatableObject(IUpdatableObject _updatable)
        {
            fixedUpdatableObjects.Remove(_updatable);
        }

        public void RegisterInitializableObject(IInitializableObject _initializable)
        {
            AddOnce(initializableObjects, _initializable);
        }

        public void UnRegisterInitializableObject(IInitializableObject _initializable)
        {
            initializableObjects.Remove(_initializable);
        }

        public void RegisterResetableObject(IResetableObject _resetable)
        {
            AddOnce(resetableObjects, _resetable);
        }

        public void UnRegisterReseateblebject(IResetableObject _resetable)
        {
            resetableObjects.Remove(_resetable);
        }

        #endregion

        private void OnEvent(EventType _evt)
        {
            if (_evt.type == Globals.PLAYER_DIED)
            {
                ForEachRegistered(resetableObjects, resetable => resetable.OnPlayerDied());
            }
            else if (_evt.type == Globals.PLAYER_RESTART_LEVEL || _evt.type == Globals.PLAYER_RESTART_LEVEL_DIED)
            {
                OnResetLogic();
            }
        }

        /// <summary>
        /// Reads GameCore's pause flag; when it changes, the pausable objects among the updated
        /// ones are told, once.
        /// </summary>
        private bool IsPaused()
        {
            bool paused = GameCore.Instance.IsGamePaused;
            if (paused != isPaused)
            {
                isPaused = paused;
                foreach (IPausableObject pausable in updatableObjects.Concat(fixedUpdatableObjects).Distinct().OfType<IPausableObject>().ToArray())
                {
                    if (paused)
                        pausable.OnPause();
                    else
                        pausable.OnResume();
                }
            }
            return paused;
        }

        private static void OnUpdateObjects(List<IUpdatableObject> _objects)
        {
            float dt = Time.deltaTime;
            ForEachRegistered(_objects, updatable => updatable.OnUpdate(dt));
        }

        private static void AddOnce<T>(List<T> _objects, T _obj)
        {
            if (!_objects.Contains(_obj))
                _objects.Add(_obj);
        }

        /// <summary>
        /// A copy is walked, so objects may register or unregister during the loop; one that was
        /// unregistered meanwhile is skipped.
        /// </summary>
        private static void ForEachRegistered<T>(List<T> _objects, System.Action<T> _action)
        {
            foreach (T obj in _objects.ToArray())
            {
                if (_objects.Contains(obj))
                    _action(obj);
            }
        }
    }
}
