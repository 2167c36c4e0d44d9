/*
 * Runs the main menu's leaderboard panel for one level at a time. OnReloadB loads the current
 * level: it shows the loading marker, hides all rows, slides the panel in and requests the top
 * entries. That callback fills up to ten rows and then asks for the player's own entry, which goes
 * in the last row. Left and right cycle the level and reload. Back slides the panel out and raises
 * the event that shows the main menu. The panel registers itself with MainMenuManager in Awake and
 * records its resting position in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Leaderboards;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Input;
using DimensionDrive.Core.Language;



namespace DimensionDrive.Secenes.MainMenu{
	public class MMLeaderboardsControl:TAGameObject {

		[SerializeField] private GameObject loadingGo;
		[SerializeField]
		private GameObject[] lbEntries;
		[SerializeField]
		private Text levelText;

		/// <summary>
		/// Level shown, kept between 1 and 13 by the left and right handlers.
		/// </summary>
		private int currentLBLevel = 1;

		private RectTransform rectTransform;
		private Vector3 originalPosition;
		[SerializeField]
		private float TransitionTime = 0.2f;

		void Awake () {
			MainMenuManager.Instance.LeaderboardsControl = this;
		}

		private void Start(){
			rectTransform = GetComponent<RectTransform> ();
			// Captured before the object is deactivated; OnBackButton slides back to it.
			originalPosition = rectTransform.localPosition;
			this.gameObject.SetActive (false);

		}


		public void OnEnableMenu(){
			this.gameObject.SetActive (true);
			OnReloadB ();

		}
		private void OnReloadB(){
			loadingGo.SetActive (true);
			for (int i = 0; i < lbEntries.Length; i++) {
				lbEntries [i].SetActive (false);
			}
			// Input is registered only when the slide ends. Each reload registers again, which
			// adds no duplicates because OnRegisterControl clears input first.
			LeanTween.move (rectTransform, new Vector3 (61, 0, 0),TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisterControl);

			LeaderboardManager.Instance.RequestLB (LeaderboardManager.Instance.GetLbTypeForLevel (currentLBLevel), 1, OnLBData);

			string localization =  LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_LB_LEVEL");

			levelText.text =  localization +  "  " +GameSettings.Instance.GetLevelName (currentLBLevel);
		}

		private void OnLBData(List<LBData> data){

			LeaderboardManager.Instance.RequestPlayerLBEntry (LeaderboardManager.Instance.GetLbTypeForLevel (currentLBLevel), OnLBPlayerEntry);
			// Rows past the returned count stay hidden from OnReloadB; for example, 4 entries fill
			// rows 0 to 3.
			for (int i = 0; i < (data.Count > 10 ? 10: data.Count); i++) {
				lbEntries [i].SetActive (true);
				lbEntries[i].transform.Find ("Position").GetComponent<Text> ().text = data [i].rank.ToString ();
				Utils.getChildGameObject (lbEntries [i], "Name").GetComponent<Text> ().text = data [i].userName;
				Utils.getChildGameObject (lbEntries [i], "Score").GetComponent<Text> ().text = data [i].score.ToString ();
			}


		}

		private void OnLBPlayerEntry(LBData data){
			// Only this callback hides the loading marker, so left and right stay blocked until
			// the player's entry arrives.
			loadingGo.SetActive (false);
			// An empty ID or name means no player row is shown.
			if (data.steamID.Equals (string.Empty) || data.userName.Equals (string.Empty)) {


				return;
			}

			lbEntries[lbEntries.Length - 1].SetActive (true);
			lbEntries[lbEntries.Length - 1].transform.Find ("Position").GetComponent<Text> ().text = data.rank.ToString();
			Utils.getChildGameObject (lbEntries [lbEntries.Length - 1], "Name").GetComponent<Text> ().text = data.userName;
			Utils.getChildGameObject (lbEntries [lbEntries.Length - 1], "Score").GetComponent<Text> ().text = data.score.ToString();
		}

		private void OnRegisterControl (){
			DDInputManager.Instance.CleanUpInput ();

			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.LEFT_R, OnLeftPressed, 1, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.RIGHT_R, OnRightPressed, 1, INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl (INPUT_ACTIONS.LEFT_A_R, OnLeftPressed, 1, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.RIGHT_A_R, OnRightPressed, 1, INPUT_TYPES.ON_KEY_DOWN);

		}

		private void OnLeftPressed(){
			if (loadingGo.activeSelf)
				return;
			currentLBLevel--;
			// Wraps around: left at level 1 goes to 13, and right at 13 goes to 1.
			if (currentLBLevel < 1) {
				currentLBLevel = 13;
			}

			OnReloadB ();
		}
		private void OnRightPressed(){
			if (loadingGo.activeSelf)
				return;
			currentLBLevel++;
			if (currentLBLevel > 13) {
				currentLBLevel = 1;
			}

			OnReloadB ();
		}
		private void OnBackButton(){
			// Input is cleared before the slide-out, so no handler fires during it.
			DDInputManager.Instance.CleanUpInput ();
			LeanTween.move (rectTransform, originalPosition,TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);
		}

		private void OnBackTransitionEnded(){
			EventManager.Instance.RaiseEvent (new ObdaRex.EventType(Globals.MM_SHOW_MAIN, string.Empty));
			this.gameObject.SetActive (false);
		}
	}
}
