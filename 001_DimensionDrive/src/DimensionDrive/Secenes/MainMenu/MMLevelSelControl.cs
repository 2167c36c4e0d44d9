/*
 * Runs the main-menu level-selection panel for one world at a time. On entry it clears the
 * highlight sprites, sets up the world's level buttons and lock icons, shows only that world's
 * level group, picks a starting index and binds the same menu actions for both player control IDs.
 * Left and right move an index inside the world's button array, and each move refreshes the title,
 * description, help bar and stats panel. Accept, or the mirror action, sets the mirror flag and
 * the global level number on the game core, then slides the panel away before raising the
 * weapon-select event. The world number is 1-based, so every per-world array is read at world - 1.
 */
using UnityEngine;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DarkTonic.MasterAudio;
using System;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Core.Utils;
using ObdaRex;
using DimensionDrive.Input;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMLevelSelControl : TAGameObject
    {
        [SerializeField]
        private float TransitionTime = 0.2f;
        [SerializeField]
        private TextLocalizer LevelName = null;
        [SerializeField]
        private TextLocalizer LevelDescription = null;
        [SerializeField]
        private GameObject LevelStatsGO = null;
        [SerializeField]
        private MMLevelStatsController levelSelectController = null;

        [SerializeField]
        protected GameObject[] worldLevels = null;

        [SerializeField]
        protected MainButtonSelectArray[] LevelButtons = null;
        [SerializeField]
        protected GameObjectsArray[] selectedObjects = null;

        #region Level TDDs
        [Header("Each level name TDD(for each level) ")]
        [SerializeField]
        protected StringsArray[] levelNamesTDDS;
        [Header("Each level title TDD(for each level) ")]
        [SerializeField]
        protected StringsArray[] levelTitleTDDS = null;

        [Header("Each level description TDD(for each level) ")]
        [SerializeField]
        protected StringsArray[] levelDescriptionTDDs = null;
        #endregion

        [SerializeField]
        Color MainObjectColor = Color.white;

        [SerializeField]
        Color MainObjectSelectedColor = Color.red;

        [SerializeField]
        protected GameObjectsArray[] levelLocksGO = null;

        [SerializeField]
        private GameObject descriptionLockGO = null;

        /// <summary>
        /// Both sizes are copied onto every button of the current world by InitializeLevelObjects;
        /// a highlighted button uses a scale of 1.3.
        /// </summary>
        Vector3 unHighLightSize = Vector3.one;
        Vector3 highLightSize = new Vector3(1.3f, 1.3f, 1.3f);

        [SerializeField]
        RectTransform rectTransform;

        [SerializeField]
        MMInputHelpControl inputHelpControl;

        /// <summary>
        /// The 1-based world number set by OnEnableLevelSelect(int). It must be at least 1 and no
        /// larger than the length of the per-world arrays.
        /// </summary>
        int world;
        /// <summary>
        /// An index into the current world's buttons, not a global level number; GetLevelNum(world,
        /// levelSelected) does that conversion wherever the level's saved state is needed.
        /// </summary>
        int levelSelected;
        /// <summary>
        /// Set in Awake, then overwritten by OnWeaponSelect; OnEnableLevelSelect() slides the panel
        /// back to whatever value is stored here.
        /// </summary>
        Vector3 originalPos;

        void Awake()
        {
            MainMenuManager.Instance.LevelSelectionControl = this;
            originalPos = rectTransform.localPosition;            
        }
        
      
        void Start()
        {
            // In the main-menu state the panel starts hidden; OnEnableLevelSelectActions shows it
            // again.
            if (GameCore.Instance.IsMainMenu)
            {

                this.gameObject.SetActive(false);
            }
            // The serialized reference is replaced by the manager's help control, so the inspector
            // value is not used after Start.
            inputHelpControl = MainMenuManager.Instance.InputHelpControl;
        }

        /// <summary>
        /// World 1 hides its first button, so index 0 can never be selected there. The world has to
        /// be stored before the setup runs, because every step reads it.
        /// </summary>
        public void OnEnableLevelSelect(int worldNum)
        {
            if (worldNum == 1)
            {
                LevelButtons[0].mainButtonSelectArray[0].gameObject.SetActive(false);
            }
            world = worldNum;
            OnEnableLevelSelectActions();
            inputHelpControl.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reuses the world from the last call and runs the setup only after the slide back to
        /// originalPos finishes (easeInOutBack over TransitionTime).
        /// </summary>
        public void OnEnableLevelSelect()
        {
            inputHelpControl.gameObject.SetActive(true);
            rectTransform.gameObject.SetActive(true);
            LeanTween.move(rectTransform, new Vector3(originalPos.x, originalPos.y, originalPos.z), TransitionTime)
            .setEase(LeanTweenType.easeInOutBack)
            .setOnComplete(OnEnableLevelSelectActions);
        }

        /// <summary>
        /// The order matters: sprites off, buttons set up, then the starting index, and only then
        /// the highlight, texts and stats that read that index.
        /// </summary>
        void OnEnableLevelSelectActions()
        {           
            InitializeSelectedObjects();
            InitializeLevelObjects();            
            for (int i = 0; i < worldLevels.Length; i++)
            {
                worldLevels[i].SetActive(false);
            }
           
            worldLevels[world - 1].SetActive(true);

            // If this world holds the highest unlocked level, the panel starts near it; for
            // example, world 2 with the max level at world index 3 gives 3, which is reduced to 2.
            // In world 1 the index is kept as it is.
            if (world == GameSettings.Instance.LevelsConf.GetWorldForLevel(PlayerSettings.Instance.GetMaxLevelEnabled()))
            {
                levelSelected = GameSettings.Instance.LevelsConf.GetWorldLevelForLevel(PlayerSettings.Instance.GetMaxLevelEnabled());
                
                if (levelSelected > 0 & world!=1)
                {
                    levelSelected--;
                }
            }
            else
            {

                // The other case starts at the first selectable index: 1 in world 1, where button
                // 0 is hidden, and 0 elsewhere.
                levelSelected = (world == 1)? 1: 0;
            }
            
            OnRegisterControl();
            OnUpdateLevelTexts();
            OnSelectCurrentLevel();
            this.gameObject.SetActive(true);
            LevelStatsGO.SetActive(true);
            levelSelectController.OnUpdateLevelStats(GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected));
            
        }

        /// <summary>
        /// For each button of the current world, copies the shared colours, sizes and transition
        /// time, clears the selection flag, shows the lock icon when the level is not enabled, and
        /// deactivates buttons past the highest available level.
        /// </summary>
        void InitializeLevelObjects()
        {
            int maxLevelAvailable = GameSettings.Instance.LevelsConf.GetMaxAvailableLevel();
            
            for (int i = 0; i < LevelButtons[world-1].mainButtonSelectArray.Length; i++)
            {
                LevelButtons[world-1].mainButtonSelectArray[i].MainObjectSelectedColor = MainObjectSelectedColor;
                LevelButtons[world-1].mainButtonSelectArray[i].MainObjectColor = MainObjectColor;
                LevelButtons[world-1].mainButtonSelectArray[i].IsSelected = false;
                LevelButtons[world-1].mainButtonSelectArray[i].HighLightSize = highLightSize;
                LevelButtons[world-1].mainButtonSelectArray[i].UnHighLightSize = unHighLightSize;
                LevelButtons[world-1].mainButtonSelectArray[i].transitionTime = TransitionTime;

                // levelLocksGO is indexed in step with the buttons, so each world needs at least
                // as many lock objects as buttons.
                if (!PlayerSettings.Instance.isLevelEnabled(GameSettings.Instance.LevelsConf.GetLevelNum(world, i)))
                {
                    levelLocksGO [world-1].gameObjectsArray [i].SetActive (true);
				}
                else
                {
                    levelLocksGO[world-1].gameObjectsArray[i].SetActive(false);
                }

                // A deactivated button also stops OnArrowRightPressed, which steps back when it
                // lands on an inactive button.
                if (GameSettings.Instance.LevelsConf.GetLevelNum(world, i) > maxLevelAvailable)
                {
                    LevelButtons[world-1].mainButtonSelectArray[i].SetActive(false);
                }

            }
        }

        /// <summary>
        /// Clears the highlight sprites of every world, not only the current one.
        /// </summary>
        void InitializeSelectedObjects()
        {
            // Disable Selected sprites that are enabled on X world! 
            for (int i = 0; i < selectedObjects.Length; i++)
            {
                for (int j = 0; j < selectedObjects[i].gameObjectsArray.Length; j++)
                {
                    selectedObjects[i].gameObjectsArray[j].SetActive(false);
                }
            }

        }

        /// <summary>
        /// Existing bindings are cleared first. The same seven actions are then bound for player 1
        /// and player 2, and both left actions and both right actions go to the same handlers.
        /// </summary>
        void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DELETE, OnAcceptMirrorButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnArrowLeftPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnArrowRightPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnArrowLeftPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnArrowRightPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DELETE, OnAcceptMirrorButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnArrowLeftPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnArrowRightPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnArrowLeftPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnArrowRightPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
        }

        /// <summary>
        /// The click sound plays even for a locked level, which then returns without loading.
        /// </summary>
        void OnAcceptButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            if (!PlayerSettings.Instance.isLevelEnabled(GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected)))
                return;
			
			// Normal level selected 
			GameCore.Instance.IsMirrorLevel = false;
			OnLoadLevel();
        }

        /// <summary>
        /// Shared by the normal and mirror paths. It clears input, stores the global level number,
        /// starts the slide, hides the X hint and records the real time at which play was chosen.
        /// </summary>
        void OnLoadLevel()
        {

            DDInputManager.Instance.CleanUpInput();
			GameCore.Instance.CurrentLevel = GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected);
            OnWeaponSelect();
            inputHelpControl.OnDisableX();
            GameCore.Instance.playedTime = Time.realtimeSinceStartup;
        }

        void OnAcceptMirrorButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // Both the global mirror unlock and the selected level's own unlock state are
            // checked here.
            if (!PlayerSettings.Instance.isMirroLevelsEnabled() || !PlayerSettings.Instance.isLevelEnabled(GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected)))
                return;
			
			// Mirror level selected 
			
			GameCore.Instance.IsMirrorLevel = true;
			OnLoadLevel();
		}

        /// <summary>
        /// The target x is mirrored; for example, an originalPos.x of 200 moves the panel to -200.
        /// </summary>
        void OnWeaponSelect()
        {
			LeanTween.move(rectTransform, new Vector3(originalPos.x * -1, originalPos.y, originalPos.z), TransitionTime)
			.setEase(LeanTweenType.easeInOutBack)
			.setOnComplete(OnWeaponSelectTransitionEnded);

            // Stores the panel's localPosition at the moment the tween is started;
            // OnEnableLevelSelect() later slides back to this point.
            originalPos = rectTransform.localPosition;
        }
		
		/// <summary>
		/// Runs when the slide ends. It raises the show-weapons event with an empty payload and
		/// then hides the panel.
		/// </summary>
		void OnWeaponSelectTransitionEnded()
		{
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_WEAPONS,string.Empty));
			rectTransform.gameObject.SetActive (false);
		}
        
        /// <summary>
        /// Clears input, resets the help bar (X text set to the delete-slot key, accept on, X off),
        /// hides this world's levels, raises the back-to-worlds event and hides the stats panel.
        /// </summary>
        void OnBackButton()
        {
            DDInputManager.Instance.CleanUpInput();
            inputHelpControl.OnSetTextX("TDD_MAIN_MENU_DELETE_SLOT");
            inputHelpControl.OnEnableAccept();
            inputHelpControl.OnDisableX();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
            worldLevels[world - 1].SetActive(false);

            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_BACK_TO_WORLDS,string.Empty));

            LevelStatsGO.SetActive(false);
        }

        /// <summary>
        /// An unlocked level reads its title and description from the per-world key arrays at
        /// levelSelected. A locked level shows the locked key and blanks the description on the
        /// underlying text object.
        /// </summary>
        void OnUpdateLevelTexts()
        {
            if (PlayerSettings.Instance.isLevelEnabled(GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected)))
            {
                LevelName.Text = levelTitleTDDS[world - 1].stringsArray[levelSelected];
                
                LevelDescription.Text = levelDescriptionTDDs[world - 1].stringsArray[levelSelected];
                descriptionLockGO.SetActive(false);
            }
            else
            {
                LevelName.Text = "TDD_MENU_PLAY_LOCKED";
                LevelDescription.TextObject.text = String.Empty;
                descriptionLockGO.SetActive(true);
            }
        }

        /// <summary>
        /// The lower bound is 1 in world 1 and 0 elsewhere. The move sound plays even when the
        /// index is already at the bound.
        /// </summary>
        void OnArrowLeftPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

            if (world == 1)
            {
                 if (levelSelected == 1)
                  return;               
            }
            else
            {
                if (levelSelected == 0)
                    return;
            }			
			
			OnUnSelectCurrentLevel();
            levelSelected--;
         
            OnSelectCurrentLevel();
            OnUpdateLevelTexts();
            levelSelectController.OnUpdateLevelStats(GameSettings.Instance.LevelsConf.GetLevelNum(world
                , levelSelected));
        }
        
        /// <summary>
        /// The upper bound is the last button index. If the next button is inactive, the index goes
        /// back to its old value; for example, with 5 buttons, button 4 inactive and index 3, the
        /// index becomes 4 and then returns to 3, so the same button is highlighted again.
        /// </summary>
        void OnArrowRightPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            int previousLevel = levelSelected;
            if (levelSelected == LevelButtons[world - 1].mainButtonSelectArray.Length - 1)
                return;          

            OnUnSelectCurrentLevel();
            levelSelected++;
            if (!LevelButtons[world - 1].mainButtonSelectArray[levelSelected].IsActive())
                levelSelected = previousLevel;
            OnSelectCurrentLevel();
            OnUpdateLevelTexts();
            levelSelectController.OnUpdateLevelStats(GameSettings.Instance.LevelsConf.GetLevelNum(world
                , levelSelected)); ;
        }

        /// <summary>
        /// This and OnSelectCurrentLevel bracket every change of levelSelected, so only one button
        /// and one sprite in the world are marked as selected.
        /// </summary>
        void OnUnSelectCurrentLevel()
        {
            LevelButtons[world-1].mainButtonSelectArray[levelSelected].IsSelected = false;
            selectedObjects[world - 1].gameObjectsArray[levelSelected].SetActive(false);
        }

        void OnSelectCurrentLevel()
        {
            LevelButtons[world-1].mainButtonSelectArray[levelSelected].IsSelected = true;
            selectedObjects[world - 1].gameObjectsArray[levelSelected].SetActive(true);
            // Accept is offered only for an unlocked level. The X mirror prompt appears only when
            // mirror levels are unlocked as well, which matches the checks in
            // OnAcceptMirrorButton.
            if (PlayerSettings.Instance.isLevelEnabled(GameSettings.Instance.LevelsConf.GetLevelNum(world, levelSelected)))
            {                
                inputHelpControl.OnEnableAccept();
                if (PlayerSettings.Instance.isMirroLevelsEnabled())
                {
                    inputHelpControl.OnEnableX();
                    inputHelpControl.OnSetTextX("TDD_MAIN_MENU_INPUT_PLAY_MIRROR");
                }
                else
                {
                    inputHelpControl.OnDisableX();
                }
            }
            else
            {
                inputHelpControl.OnDisableAccept();
                inputHelpControl.OnDisableX();
            }
        }
    }
}
