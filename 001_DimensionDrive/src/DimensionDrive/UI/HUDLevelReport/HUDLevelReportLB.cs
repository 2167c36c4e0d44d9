/*
 * Fills the level report's leaderboard panel through a chain of callbacks. OnEnableElement records
 * the current level, and the run's total score is submitted when the player still has lives and
 * points; otherwise that step is skipped. The level's board is then requested and up to 10 rows
 * are filled. Finally the player's own entry is requested and shown in the last row, which hides
 * the loading indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine.UI;
using DimensionDrive.Core.Score;
using DimensionDrive.Core.Leaderboards;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Language;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportLB : ObdaRex.TAGameObject, IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject loadingGo = null;
		[SerializeField] private GameObject[] lbEntries = null;
		[SerializeField] private Text levelText = null, lbText = null;

		/// <summary>
		/// Set in OnEnableElement and read by the later callbacks, so all of them ask for the same
		/// level's board.
		/// </summary>
		private int currentLBLevel = 1;
		private RectTransform rectTransform = null;

		//
		// MANAGEMENT
		//
		private void Start()
		{
			myTransform = transform;
			rectTransform = GetComponent<RectTransform>();
		}

		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			currentLBLevel = GameCore.Instance.CurrentLevel;
			gameObject.SetActive(true);
			OnReloadB();
		}
		
		#endregion

		//
		// CONTROLLERS
		//

		#region controllers
		
		private void OnReloadB()
		{
			loadingGo.SetActive(true);
			
			for(int i = 0; i < lbEntries.Length; i++)
			{
				lbEntries[i].SetActive(false);
			}
			
			
			if(GameCore.Instance.player1.Lives > 0 && DDScoreManager.Instance.GetTotalPoints() > 0)
			{
				// OnLBScoreUpdate runs as the submission's callback, so the board is requested
				// only after the score has been sent.
				LeaderboardManager.Instance.OnUpdateLB(LeaderboardManager.Instance.GetLbTypeForLevel(GameCore.Instance.CurrentLevel), DDScoreManager.Instance.GetTotalPoints(), OnLBScoreUpdate);
			}
			else
			{
				OnLBScoreUpdate();
			}
			
			string tLevel = LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_LB_LEVEL");
			
			// Level 20 gets its own label key; other levels show the localized level label, two
			// spaces and the level name.
			if(currentLBLevel == 20)
			{
				levelText.text = LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_LB_BW");
			}
			else
			{
				levelText.text = (tLevel + "  " + GameSettings.Instance.GetLevelName(currentLBLevel));
			}
		}
		private void OnLBScoreUpdate()
		{
			LeaderboardManager.Instance.RequestLB(LeaderboardManager.Instance.GetLbTypeForLevel(currentLBLevel), 1, OnLBData);
		}
		
		private void OnLBData(List<LBData> data)
		{
			// The player's entry is requested before the rows are filled, and its result always
			// goes to the last element of lbEntries.
			LeaderboardManager.Instance.RequestPlayerLBEntry(LeaderboardManager.Instance.GetLbTypeForLevel(currentLBLevel),OnLBPlayerEntry);
			
			// At most 10 rows are shown: 25 results fill rows 0 to 9, while 4 results fill rows 0
			// to 3 and leave the rest hidden by OnReloadB.
			int limit = data.Count > 10 ? 10 : data.Count;
			
			for(int i = 0; i < limit; i++)
			{
				lbEntries[i].SetActive(true);
				
				lbEntries[i].transform.Find("Position").GetComponent<Text>().text = data[i].rank.ToString();
				Utils.getChildGameObject(lbEntries[i], "Name").GetComponent<Text>().text = data[i].userName;
				Utils.getChildGameObject(lbEntries[i], "Score").GetComponent<Text>().text = data[i].score.ToString();			
			}
		}
		
		private void OnLBPlayerEntry(LBData data)
		{
			// The loading indicator is hidden even when the entry turns out to be empty below.
			loadingGo.SetActive(false);
			
			// sometimes the function returns an empty dataset
			if(data.steamID.Equals(string.Empty) || data.userName.Equals(string.Empty)) return;
			
			lbEntries[lbEntries.Length - 1].SetActive(true);
			
			lbEntries[lbEntries.Length - 1].transform.Find("Position").GetComponent<Text>().text = data.rank.ToString();
			Utils.getChildGameObject(lbEntries[lbEntries.Length - 1], "Name").GetComponent<Text>().text = data.userName;
			Utils.getChildGameObject(lbEntries[lbEntries.Length - 1], "Score").GetComponent<Text>().text = data.score.ToString();
			
		}

		private void OnBackTransitionEnded()
		{
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_MAIN,string.Empty));
			gameObject.SetActive(false);
		}
		
		
		#endregion
	}
}
