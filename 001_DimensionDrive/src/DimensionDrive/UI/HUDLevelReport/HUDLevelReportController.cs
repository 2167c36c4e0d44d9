/*
 * Runs the end-of-level report. On SHOW_LR it stores the run's results, hides the in-game HUD,
 * slides the left and right panels in and fills every report element through
 * IHUDLevelReportElement. Keys are bound only after the right panel finishes sliding: Escape
 * restarts for either player, and Enter moves on only in one-player or cooperative modes. Restart
 * events return the panels to their saved positions and show the HUD again. The restart,
 * next-level and main-menu handlers each record the real time played since GameCore's last mark.
 */
using UnityEngine;
using DimensionDrive.Input;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Score;
using DimensionDrive.UI.HUD;
using ObdaRex;
using DimensionDrive.Core.Leaderboards;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Audio;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportController : ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject _inputHelptGO = null;
		[SerializeField] private HUDInputControl _inputHelpController = null;
		[SerializeField] private GameObject _leftGO = null;
		[SerializeField] private RectTransform _leftRT = null;
		[SerializeField] private GameObject _rightGO = null;
		[SerializeField] private RectTransform _rightRT = null;
		[SerializeField] private GameObject[] _levelReportGO = null;
		[SerializeField] private GameObject[] _hudElementsGO = null;
		
		/// <summary>
		/// These are world positions captured in Awake, so restart events can put the panels back
		/// where their slide began.
		/// </summary>
		private Vector3 _leftOriginalPos = Vector3.zero;
		private Vector3 _rightOriginalPos = Vector3.zero;
		private IHUDLevelReportElement _lbControl = null;
		private IHUDLevelReportElement[] _levelReportElements;

		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			LeaderboardManager.Instance.InitLB();
			_inputHelptGO.SetActive(false);
			_leftGO.SetActive(false);
			_rightGO.SetActive(false);

			_leftOriginalPos = _leftGO.transform.position;
			_rightOriginalPos = _rightGO.transform.position;

			myTransform = transform;

			// The right panel also serves as the leaderboard element and is refreshed apart from
			// the array below.
			_lbControl = _rightGO.GetComponent<IHUDLevelReportElement>();

			_levelReportElements = new IHUDLevelReportElement[_levelReportGO.Length];
			for(int i = 0; i < _levelReportGO.Length; i++)
			{
				// Every report object must carry an IHUDLevelReportElement, because OnUpdateValues
				// calls each entry directly.
				_levelReportElements[i] = _levelReportGO[i].GetComponent<IHUDLevelReportElement>();
			}
		}

		private void Test()
		{
			OnEnableLR(null);
		}

		private void Start()
		{
			EventManager.Instance.AddEventListener(Globals.SHOW_LR, OnEnableLR);
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
		}

		private void OnEvent(ObdaRex.EventType _evt)
		{
			_rightRT.transform.position = _rightOriginalPos;
			_leftGO.transform.position = _leftOriginalPos;

			// Both restart events that are listened for pass this check, so the HUD elements
			// hidden by OnEnableLR come back on either one.
			if(_evt.type.Equals(Globals.PLAYER_RESTART_LEVEL) || _evt.type.Equals(Globals.PLAYER_RESTART_LEVEL_DIED))
			{
				for(int i = 0; i < _hudElementsGO.Length; i++)
				{
					_hudElementsGO[i].SetActive(true);
				}
			}
		}

		#region report

		private void OnEnableLR(ObdaRex.EventType evt)
		{
			GameCore.Instance.IsGameComic = true;

			_inputHelpController.OnInitializeInput();

			//we update the score
			if(GameCore.Instance.player1.Lives > 0)
			{
				if(!GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.WEEKLY))
				{
					DDScoreManager.Instance.StoreResults();
				}
			}

			_inputHelptGO.SetActive(true);
			
			for(int i = 0; i < _hudElementsGO.Length; i++)
			{
				_hudElementsGO[i].SetActive(false);
			}
			
			_leftGO.SetActive(true);
			_rightGO.SetActive(true);
			
			// Only the right tween has a completion callback, so input stays unbound during the
			// 0.5 second slide and no key acts before the panels arrive.
			LeanTween.moveX(_rightRT, 17.0f, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisteControls);
			LeanTween.moveX(_leftRT, 17.0f, 0.5f).setEase(LeanTweenType.easeInBack);   

			// Values are filled at once, while the panels are still sliding in.
			OnUpdateValues();
		}

		#endregion

		
		#region Controls registration

		private void OnRegisteControls()
		{
			// Clearing first leaves the report's keys as the only active bindings.
			DDInputManager.Instance.CleanUpInput();
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnRestart, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnRestart, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
			
			if(GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.ONE_PLAYER) || GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP))
			{
				DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnNextLevel, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
				DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnNextLevel, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
			}
		}

		#endregion

		//
		// CONTROLLERS
		//
		#region input controllers

		private void OnNextLevel()
		{
			DDInputManager.Instance.CleanUpInput();
			GameCore.Instance.OnResetPools();
			GameLogic.Instance.OnResetLogic();

			// Level 13 marks the slot completed and takes the ending flow. Any other level
			// advances the level configuration and returns through the main menu flow.
			if(GameCore.Instance.CurrentLevel == 13)
			{
				PlayerSettings.Instance.SetSlotCompleted();
				EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.LR_ENDED, Globals.FLOW_TO_ENDING));
				DDSoundManager.Instance.FadeOutLevelSong();
			}
			else
			{
				DDSoundManager.Instance.FadeOutLevelSong();
				GameCore.Instance.IsMainMenu = false;
				GameSettings.Instance.LevelsConf.JumpNextLevel();
				EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.LR_ENDED, Globals.FLOW_TO_MAIN_MENU));
			}

			OnSavePlayedTime();
		}
		
		private void OnMainMenu()
		{
			DDInputManager.Instance.CleanUpInput();
			GameCore.Instance.OnResetPools();
			GameLogic.Instance.OnResetLogic();
			DDSoundManager.Instance.FadeOutLevelSong();
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.LR_ENDED, Globals.FLOW_TO_MAIN_MENU));

			OnSavePlayedTime();
		}
		
		private void OnRestart()
		{
			GameCore.Instance.OnResetPools();
			DDInputManager.Instance.CleanUpInput();
			_inputHelptGO.SetActive(false);

			if(GameCore.Instance.CurrentLevel == 13)
			{
				PlayerSettings.Instance.SetSlotCompleted();
			}

			GameCore.Instance.player1.Reset();

			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, Globals.PLAYER_RESTART_LEVEL));

			OnSavePlayedTime();
		}

		#endregion

		private void OnSavePlayedTime()
		{
			// Passes only the interval since the last mark. With playedTime at 100 s and 160 s
			// now, 60 s goes to SetPlayedTime and the mark moves to 160 s, so the next call counts
			// from there.
			PlayerSettings.Instance.SetPlayedTime(Time.realtimeSinceStartup - GameCore.Instance.playedTime);
			GameCore.Instance.playedTime = Time.realtimeSinceStartup;
		}

		private void OnResetValues()
		{
			OnUpdateValues();
		}

		//
		// HUDLevelReport updatable elements
		//
		#region Updatable elements
	
		private void OnUpdateValues()
		{
			// The leaderboard element is refreshed first, then each report element in array order.
			_lbControl.OnEnableElement();

			for(int i = 0; i < _levelReportElements.Length; i++)
			{
				_levelReportElements[i].OnEnableElement();
			}
		}

		#endregion
	}
}
