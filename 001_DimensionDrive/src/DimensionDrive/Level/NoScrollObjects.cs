/*
 * Keeps the two no-scroll containers alive across scene loads. When the level flow leaves a level,
 * it moves their children under the current LevelController object. OnInitialize must run for each
 * level, as LevelLoader does after ON_LEVEL_LOADED, to reinitialize both camera followers and
 * subscribe to the flow-exit events.
 */
using DimensionDrive.Cameras;
using DimensionDrive.Core;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Level
{
    public class NoScrollObjects : SingletonAsComponent<NoScrollObjects> {
        [SerializeField]private GameObject _leftGO;
        [SerializeField]private GameObject _rightGO;
        [SerializeField]private FollowGameCams _left;
        [SerializeField]private FollowGameCams _right;
	    

	    public static NoScrollObjects Instance
	    {
		    // Casts the shared SingletonAsComponent instance to this type.
		    get { return ((NoScrollObjects)SingletonInstance); }
		    set { SingletonInstance = value; }
	    }

        /// <summary>
        /// Registers for the flow-exit events; the event bus keeps one entry per handler, so calling
        /// it again adds none.
        /// </summary>
        public void OnInitialize()
        {
            _left.OnInitialize();
            _right.OnInitialize();
            EventManager.Instance.AddEventListener(Globals.FLOW_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_ENDING, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_MAIN_MENU, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_LOAD_CONTROLLER, OnEvent);   // the tutorial's way out
        }

        private void Awake()
        {
            // Keeps this object, with its listeners and serialized references, alive when the next
            // scene loads.
            DontDestroyOnLoad(gameObject);
        }

        private void OnEvent(EventType evt)
        {
            // Re-registers the same listeners on every event received; the event bus keeps one
            // entry per handler, so their number stays the same.
            EventManager.Instance.AddEventListener(Globals.FLOW_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_ENDING, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_MAIN_MENU, OnEvent);
            // The reparenting below needs a LevelController object to exist when the event
            // arrives, because go.transform is read for each move.
            GameObject go = GameObject.Find("LevelController");
            // Passing true includes inactive children, and the container's own transform is tested
            // like the rest. Any transform whose name lacks NoScroll, or contains Player, moves
            // under LevelController, while NoScroll objects stay put.
            foreach (Transform t in _leftGO.transform.GetComponentsInChildren<Transform>(true))
            {
                if (!t.name.Contains("NoScroll") || t.name.Contains("Player"))
                {
                    t.parent = go.transform;
                }
                else if (!t.name.Contains("NoScroll"))
                {
                    Debug.Log("NoScroll Objects: " + t.name);
                }
            }
            foreach (Transform t in _rightGO.transform.GetComponentsInChildren<Transform>(true))
            {
                if (!t.name.Contains("NoScroll") || t.name.Contains("Player"))
                {
                    t.parent = go.transform;
                }
                else if (!t.name.Contains("NoScroll"))
                {
                    Debug.Log("NoScroll Objects: " + t.name);
                }
            }
        }
    }
}
