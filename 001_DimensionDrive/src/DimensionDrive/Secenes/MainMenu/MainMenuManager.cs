/*
 * Acts as the main menu's singleton hub. It caches the scene's TextLocalizer components, registers
 * one handler for the menu, blind and text events, and routes each event type to the panel control
 * that shows or hides that screen. Start also plays menu music, resets tweens, sets volume,
 * initializes leaderboards and, when GameCore is not flagged as in the main menu, places the
 * background in hyperspace and opens world selection directly. BLINDS_CLOSED waits for the
 * cutscenes bundle before raising FLOW_LOAD_CONTROLLER.
 */
using DarkTonic.MasterAudio;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Leaderboards;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Scene;
using System;
using System.Collections;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MainMenuManager : SingletonAsComponent<MainMenuManager>
    {
        [SerializeField]
        private Text BuidlText;

        /// <summary>
        /// Panel controls and ability panels are public and read by other menu scripts, for example
        /// MMYesNoController takes InputHelpControl from here.
        /// </summary>
        public MMLogoControl LogoControl;
        
        public MMInputHelpControl InputHelpControl;

        public MMMainControl MainMenuControl;
        public MMOptionsControl OptionsControl;
        public MMVeraControl VeraControl;
        public MMLeaderboardsControl LeaderboardsControl;

        public MMModeSelControl ModeSelectControl;
        public MMDiffSelectControl DiffSelectControl;

        public MMWorldSelControl WorldSelectionControl;
        public MMLevelSelControl LevelSelectionControl;
        public MMWeaponsSelectControl weaponsSelectionControl;

        public MMBGControl BGControl;

        public GameObject MirrorModePanel;

        public GameObject AbilityPanel_Jump;
        public GameObject AbilityPanel_Drift;
        public GameObject AbilityPanel_Reverse;

        /// <summary>
        /// Filled once in Awake, so only localizers found then are refreshed by REFRESH_TEXT.
        /// FindObjectsOfType in this form skips inactive objects.
        /// </summary>
        TextLocalizer[] textLocalizers;

        /// <summary>
        /// Typed view of the base singleton slot. The "as" cast yields null if the slot holds
        /// something that is not a MainMenuManager.
        /// </summary>
        public static MainMenuManager Instance
        {
            get
            {
                return SingletonInstance as MainMenuManager;
            }
            set
            {
                SingletonInstance = value;
            }
        }

        private void Awake()
        {
            textLocalizers = FindObjectsOfType<TextLocalizer>();
        }

        private void Start()
        {
            // The idle video is loaded only when the build settings report IsShowBuild.
            if (GameSettings.Instance.IsShowBuild())
            {
                DDSceneManager.LoadVideoOnIdle();
            }
            

            DDSceneManager.LoadInputManager();

            // Every event below shares OnEvent, which matches on the event type string. An event
            // added here without a matching branch there does nothing.
            EventManager.Instance.AddEventListener(Globals.MM_PLAY, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_OPTIONS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_VERA, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_LEADERBOARDS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_EXIT, OnEvent);
            EventManager.Instance.AddEventListener(Globals.SHOW_LOGO, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_HIDE_MAIN, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_MAIN, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_LEVELS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_BACK_TO_WORLDS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_WORLDS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_MODES, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_DIFFS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_SHOW_WEAPONS, OnEvent);            
            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.REFRESH_TEXT, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_UNHIDE_MAIN, OnEvent);
            EventManager.Instance.AddEventListener(Globals.MM_VERA_BG, OnEvent);

            OnStartMusic();

            // Cancels and resets all LeanTween tweens before the menu starts animating, so no
            // tween started earlier keeps running.
            LeanTween.cancelAll();
            LeanTween.reset();

            //set volume 
            DimensionDrive.Audio.DDSoundManager.Instance.UpdateMasterVolume();

            LeaderboardManager.Instance.InitLB();
            

            // When returning with IsMainMenu false, the background moves to the hyperspace
            // position with argument 0.0f, warp is enabled and world selection opens instead of
            // the logo.
            if (!GameCore.Instance.IsMainMenu)
            {
                BGControl.OnMoveToHyperSpacePos(0.0f);
                BGControl.OnEnableWarp();
                OnShowWorlds();
            }

            // Cleared on every menu Start, so anything reading IsFirstTime later sees false.
            GameCore.Instance.IsFirstTime = false;

            BuidlText.text = string.Empty;
            
        }

        private void OnStartMusic()
        {
            DDSoundManager.Instance.PlayMainMenuMusic();
        }

        /// <summary>
        /// Dispatches by event type; evt.data is read only for MM_SHOW_LEVELS.
        /// </summary>
        private void OnEvent(EventType evt)
        {

            // Trace: if IsMainMenu is false when the blinds open, no logo is shown and the flag
            // becomes true. Every later BLINDS_OPENED then shows the logo.
            if (evt.type.Equals(Globals.BLINDS_OPENED))
            {
                //enable logo menu
                if (GameCore.Instance.IsMainMenu)
                {
                    OnEnableLogo();
                }
                GameCore.Instance.IsMainMenu = true;

            }
            else if (evt.type.Equals(Globals.BLINDS_CLOSED))
            {
                OnBlindsClosed();
            }
            else if (evt.type.Equals(Globals.MM_HIDE_MAIN))
            {
                OnHideMain();
            }
            else if (evt.type.Equals(Globals.SHOW_LOGO))
            {
                OnEnableLogo();
            }            
            else if (evt.type.Equals(Globals.MM_PLAY))
            {
                OnPlay();                
            }
            else if (evt.type.Equals(Globals.MM_SHOW_MODES))
            {
                OnReEnableModeMenu();
            }
            else if (evt.type.Equals(Globals.MM_OPTIONS))
            {
                OnOptions();
            }
            else if (evt.type.Equals(Globals.MM_VERA))
            {
                OnVera();
            }
            else if (evt.type.Equals(Globals.MM_LEADERBOARDS))
            {
                OnLeaderboards();
            }
            else if (evt.type.Equals(Globals.MM_EXIT))
            {
                OnExit();
            }
            else if (evt.type.Equals(Globals.MM_SHOW_MAIN))
            {
                OnShowMain();
            }
            else if (evt.type.Equals(Globals.MM_SHOW_LEVELS))
            {
                OnShowLevels(evt.data);
            }
            else if (evt.type.Equals(Globals.MM_SHOW_WORLDS))
            {
                OnShowWorlds();
            }
            else if (evt.type.Equals(Globals.MM_BACK_TO_WORLDS))
            {
                OnBackToWorlds();
            }
            else if (evt.type.Equals(Globals.MM_SHOW_DIFFS))
            {
                OnEnableDiffMenu();
            }
            else if (evt.type.Equals(Globals.REFRESH_TEXT))
            {
                OnRefrestTextIds();
            }
            else if (evt.type.Equals(Globals.MM_SHOW_WEAPONS))
            {
                OnShowWeapons();
            }
            else if (evt.type.Equals(Globals.MM_UNHIDE_MAIN))
            {
                OnUnHideMain();
            }
            else if (evt.type.Equals(Globals.MM_VERA_BG))
            {
                OnMoveToVeraSelected();
            }
        }

        private void OnShowWeapons()
        {
            weaponsSelectionControl.OnEnableMenu();
        }

        /// <summary>
        /// Refreshes each cached localizer, then has GameSettings rebuild its build-option text.
        /// </summary>
        private void OnRefrestTextIds()
        {
            for (int i = 0; i < textLocalizers.Length; i++)
            {
                textLocalizers[i].UpdateText();
            }

            //update build settings
            GameSettings.Instance.BuildOptionsTDDs();
        }

        private void OnBlindsClosed()
        {            
            StartCoroutine(OnToNextLevel());
        }

        /// <summary>
        /// Polls once per frame for the "cutscenes" bundle, so FLOW_LOAD_CONTROLLER is raised only
        /// after it has loaded.
        /// </summary>
        private IEnumerator OnToNextLevel()
        {
            while ( !AssetsBundleManager.Instance.IsAssetBundleLoaded("cutscenes") )
            {
                yield return null;
            }

            EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_LOAD_CONTROLLER, string.Empty));
        }

        private void OnHideMain()
        {
            MainMenuControl.OnDisableMenu();
        }

        private void OnEnableLogo()
        {
            InputHelpControl.OnDisableInputHelp();
            LogoControl.OnEnableLogoScreen();
        }

        private void OnMoveToVeraSelected()
        {
            BGControl.OnMoveToVeraSelected(0.5f);
        }

        private void OnEnableDiffMenu()
        {
            DiffSelectControl.OnEnableMenu();
        }

        private void OnShowWorlds()
        {
            WorldSelectionControl.OnEnableWorldSelection();
        }

        private void OnBackToWorlds()
        {
            WorldSelectionControl.OnBackFromLevelSelect();
        }

        /// <summary>
        /// Empty data opens level select without an index. Otherwise the data must be integer text,
        /// for example "2" becomes OnEnableLevelSelect(2). int.Parse throws on anything else, and
        /// null data throws at Equals.
        /// </summary>
        private void OnShowLevels(string data)
        {
            if(data.Equals(string.Empty))
            {
                LevelSelectionControl.OnEnableLevelSelect();
            }
            else
            {
                LevelSelectionControl.OnEnableLevelSelect(int.Parse(data));
            }           
        }

        private void OnShowMain()
        {
            MainMenuControl.OnEnableMenu();
            InputHelpControl.OnEnableInputHelp();
        }

        private void OnPlay()
        {
            ModeSelectControl.OnEnableMenu();
        }

        private void OnUnHideMain()
        {
            MainMenuControl.OnReEnableMenu();
        }

        /// <summary>
        /// Unlike OnUnHideMain, this also re-enables the mode selection menu.
        /// </summary>
        private void OnReEnableModeMenu()
        {
            MainMenuControl.OnReEnableMenu();
            ModeSelectControl.OnReEnableMenu();
        }

        private void OnOptions()
        {
            OptionsControl.OnEnableMenu();
        }

        private void OnVera()
        {
            VeraControl.OnEnableMenu();
        }

        private void OnLeaderboards()
        {
            LeaderboardsControl.OnEnableMenu();
        }

        private void OnExit()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Exit.ToString());
            // Plays the exit sound, then quits from the Timer callback after 0.5f, which gives the
            // sound time to start before the application closes.
            StartCoroutine(new ObdaRex.Timer(0.5f, false, OnExitGame).Start());
        }

        private void OnExitGame()
        {
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
        }

    }
}
