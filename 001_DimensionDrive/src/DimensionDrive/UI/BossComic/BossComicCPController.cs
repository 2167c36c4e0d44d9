/*
 * Boss checkpoint trigger. The first time the player leaves the trigger in the normal playing
 * state, it plays the checkpoint sound and starts boss music on levels 4, 8 and 12. It then
 * enables good mode for both players, moves the respawn point past the checkpoint and raises
 * SHOW_BOSS_COMIC. isCrossed stops it from firing again. Level restarts, normal or after death,
 * clear isCrossed and replay the out animation, except in WTF mode, where the checkpoint stays
 * crossed.
 */
using System;
using System.Collections;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Input;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.UI.BossComic
{
	public class BossComicCPController : TAGameObject
	{
		[SerializeField]
		private Animator leftAnimator;

		[SerializeField]
		private Animator rightAnimator;
		
		private bool isCrossed;
		
		private AudioClip _audioClip;
		
		private void Start ()
		{
			
			isCrossed = false;
			EventManager.Instance.AddEventListener (Globals.PLAYER_RESTART_LEVEL, OnEvent);
			EventManager.Instance.AddEventListener (Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
		}
		
		private IEnumerator LoadBossSongs()
		{
			
			ResourceRequest req = null;
			if (GameCore.Instance.CurrentLevel == 4)
			{
				req = Resources.LoadAsync<AudioClip>("Audio/Music/GamePlay/DD_World1_4_Boss");
				while (!req.isDone) yield return 0;
			}
			else if (GameCore.Instance.CurrentLevel == 8)
			{
				req = Resources.LoadAsync<AudioClip>("Audio/Music/GamePlay/DD_World2_2_4_Boss");
				while (!req.isDone) yield return 0;
			}
			else if (GameCore.Instance.CurrentLevel == 12)
			{
				req = Resources.LoadAsync<AudioClip>("Audio/Music/GamePlay/DD_World3_3_4_Boss");
				while (!req.isDone) yield return 0;
			}
			
			if (req != null)
			{
				// The asset cast yields null if the loaded resource is not an AudioClip.
				_audioClip = req.asset as AudioClip;
			}
		}
		
		
		private void OnEvent (EventType evt)
		{
			// In WTF mode a restart leaves the checkpoint crossed, so it cannot fire again.
			if (GameSettings.Instance.difficultyMode.CompareTo (GameSettings.DIFFICULTY_MODES.WTF) == 0) {
				return;
			}
			leftAnimator.Play ("CheckPointOut");
			rightAnimator.Play ("CheckPointOut");
			
			isCrossed = false;
		}
		
		private void OnTriggerExit (Collider other)
		{
			// Exits while respawning or in any other non-normal state are ignored, as are exits
			// after the first crossing, so the comic and music start once per crossing.
			if (GameCore.Instance.player1.PlayingState != PlayerData.PLAYING_STATES.NORMAL || isCrossed) {
				return;
			}
			DDSoundManager.Instance.PlayGameSFX (SFX_GamePlay_Game.DD_Game_Checkpoint);
			if (GameCore.Instance.CurrentLevel == 4 || GameCore.Instance.CurrentLevel == 8 || GameCore.Instance.CurrentLevel == 12)
			{
				DDSoundManager.Instance.PlayBossMusic();
			}
			
			GameCore.Instance.player1.IsGoodModeEnabled = true;
			GameCore.Instance.player2.IsGoodModeEnabled = true;
			
			// The respawn position is sent as a string z value 80 units ahead. For example, a
			// checkpoint at z = 1200 sends "1280".
			EventManager.Instance.RaiseEvent (new EventType (Globals.NEW_RESPAWN_POS, (transform.position.z + 80).ToString ()));
			EventManager.Instance.RaiseEvent (new EventType (Globals.SHOW_BOSS_COMIC, string.Empty));
			// Layer -1 plays the first state found with that name on any layer.
			leftAnimator.Play ("CheckPointIn", -1);
			rightAnimator.Play ("CheckPointIn", -1);
			isCrossed = true;
		}
	}
}
