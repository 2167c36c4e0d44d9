/*
 * Sets up the main menu scene. Awake initializes flow control and the PC menu controls, OnEnable
 * initializes game logic and subscribes to scene loads, and Start resets enemy pools and begins a
 * delayed controller check. On the first loaded scene that is not a main-object scene, the handler
 * unsubscribes, asks DDSceneManager to load "main_menu"/"MMArt" when loadLevel is set, and listens
 * for ON_LEVEL_LOADED, which opens the blind.
 */
using DimensionDrive.Audio;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.Leaderboards;
using DimensionDrive.Core.Language;
using DimensionDrive.Scene;
using System;
using System.Collections;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Secenes.MainMenu
{    
    public class MainMenuController : ObdaRex.TAGameObject
    {
        [SerializeField]
        private BlindOpenControl _blindOpenControl;

        /// <summary>
        /// Inspector switch. When it is false the art scene load is skipped, but the
        /// ON_LEVEL_LOADED listener is still added.
        /// </summary>
        [SerializeField]
        private bool loadLevel = true;

        //adding game lgic updates
        private void OnEnable()
        {
            GameLogic.Instance.OnInitializeLogic();
            SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

        private void Awake()
        {
            FlowControl.Instance.Initialize(false);
            IOController.Instance.GetPCController().OnSetUpMenuControllers();
            IOController.Instance.GetPCController().SetMenusKeyboardLayout();
        }

        private void Start()
        {

            EnemyManager.Instance.OnResetEnemyPools();
            StartCoroutine(CheckControllers());
            GameCore.Instance.IsGameComic = false;
        }

        void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // The two main-object scenes are passed over, which keeps the handler subscribed until
            // some other scene finishes loading.
            if (scene.name == "MainObjects" ||
                scene.name == "MainObjects2")
            {
                return;
            }

            SceneManager.sceneLoaded -= OnLevelFinishedLoading;

            try
            {
                if (loadLevel)
                {
                    StartCoroutine(DDSceneManager.LoadSceneAsync("main_menu", "MMArt", null));
                }
            }
            catch (Exception) { }


            EventManager.Instance.AddEventListener(Globals.ON_LEVEL_LOADED, OnEvent);
        }

        /// <summary>
        /// Any event delivered here opens the blind; ON_LEVEL_LOADED is the only event registered
        /// to it.
        /// </summary>
        private void OnEvent(EventType evt)
        {
            _blindOpenControl.OnStartBlind();
        }

        private void OnControllersCheckEnded()
        {
            IOController.Instance.ControllerDetection.OnInitialize();
        }

        private IEnumerator CheckControllers()
        {
            //wait for buttons to reorder
            yield return new WaitForSeconds(1.5f);

            // If controller 1 is missing, the widget is shown and detection starts from its
            // callback. Otherwise detection starts immediately.
            if (!IOController.Instance.IsControllerConnected(1))
            {
                IOController.Instance.OnShowOnShow2PWidget(OnControllersCheckEnded, 1);
            }
            else
            {
                IOController.Instance.ControllerDetection.OnInitialize();               
            }
        }
    }
}
