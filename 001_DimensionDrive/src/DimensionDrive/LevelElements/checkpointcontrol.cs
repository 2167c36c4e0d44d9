/*
 * Marks a respawn checkpoint. The first time something enters its trigger while player 1 is in
 * game, it plays a sound, raises NEW_RESPAWN_POS with a z 80 units ahead, and plays the
 * in-animation on both sides. A level restart plays the out-animation and rearms it.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.LevelElements
{
	public class CheckPointControl : TAGameObject
	{
		[SerializeField] private Animator leftAnimator;
		[SerializeField] private Animator rightAnimator;
        private bool isCrossed;

        private void Start()
        {
            // Listeners are still added after deactivation on WTF difficulty, which is why OnEvent
            // repeats the check.
            if (GameSettings.Instance.difficultyMode.CompareTo(GameSettings.DIFFICULTY_MODES.WTF) == 0)
            {
                gameObject.SetActive(false);
            }
            
            isCrossed = false;
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
        }

        private void OnEvent(EventType evt)
        {
            if (GameSettings.Instance.difficultyMode.CompareTo(GameSettings.DIFFICULTY_MODES.WTF) == 0)
            {
                return;
            }
            
            leftAnimator.Play("CheckPointOut");
            rightAnimator.Play("CheckPointOut");
            
            isCrossed = false;
        }

        /// <summary>
        /// Any collider counts. Only player 1's state is checked, and isCrossed limits the
        /// checkpoint to one respawn event until the next restart.
        /// </summary>
        private void OnTriggerEnter(Collider other)
		{
			if(GameCore.Instance.player1.PlayingState== PlayerData.PLAYING_STATES.INGAME)
			{
			    if (isCrossed)
			    {
			        return;
			    }
				DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Checkpoint);
				// Example: a checkpoint at z = 1200 sends "1280" as the event data.
				EventManager.Instance.RaiseEvent(new EventType(Globals.NEW_RESPAWN_POS, (transform.position.z+80.0f).ToString()));
				leftAnimator.Play("CheckPointIn", -1);
				rightAnimator.Play("CheckPointIn", -1);
                isCrossed = true;
			}
		}
	}
}
