/*
 * Runs a level's flow as a chain of events on the shared EventManager. OnEvent maps each incoming
 * event to a handler, and most handlers answer by raising the next event in the chain: blinds
 * opened, then the intro animation unless story skipping is on, player entry, play, the final
 * enemy kills, the finish timer, player exit, and finally SHOW_LR or the next level. A death or
 * restart stops the pending finish timer and zeroes the kill count. numEndEnemyDest counts
 * end-of-level kills against finalEnemiesCount, and isPlayerDead blocks that counting while the
 * player is dead or restarting.
 */
using System;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.AnalyticsDD;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.Score;
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.EnergyDrops;
using DimensionDrive.Input;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using UnityEngine;
using Rewired;
using Action = System.Action;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Level
{
    public class LevelController : TAGameObject
    {
        /// <summary>
        /// OnEndLevelEnemyKilled reads index CurrentLevel - 1, so entry 0 holds the kill target for
        /// level 1.
        /// </summary>
        [SerializeField]private int[] finalEnemiesCount;
        private int numEndEnemyDest;
        /// <summary>
        /// Handle of the 3-second finish timer, kept so that a death or restart can stop it before
        /// the level ends.
        /// </summary>
        private Coroutine endLevelCoroutine;
        /// <summary>
        /// Set by death and by both restarts. Cleared at Start, at a non-tutorial level start and
        /// when respawn input begins.
        /// </summary>
        private bool isPlayerDead;

        /// <summary>
        /// Subscribes all eighteen flow events to the single OnEvent dispatcher. It then zeroes the
        /// kill count, switches audio to game mode, starts the level song and logs the analytics
        /// level start.
        /// </summary>
        private void Start()
        {
            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.ANIM_INIT_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_LEVEL_ENTER_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.RESPAWN_DIALOGUE_START, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_START_INPUT, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.ANIM_END_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_LEVEL_EXIT_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.LR_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.SHOW_BOSS_COMIC, OnEvent);
            EventManager.Instance.AddEventListener(Globals.SHOW_BOSS_COMIC_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_KILL_END_LEVEL_ENEMY, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL,OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.JUMP_TO_RESPAWN, OnEvent);
 
            numEndEnemyDest = 0;
            DDSoundManager.Instance.SetGameMode();
            OnStartMusic();
            AnalyticsManager.Instance.AddLevelStartEvent();
            isPlayerDead = false;
        }

        private void OnStartMusic()
        {
            DDSoundManager.Instance.PlayMainLevelSong(string.Empty);
        }

        /// <summary>
        /// Events with no branch are ignored. Each branch either calls a handler or raises the next
        /// flow event directly.
        /// </summary>
        private void OnEvent(EventType _evt)
        {
            if (_evt.type.Equals(Globals.BLINDS_OPENED))
            {
                OnBlindsOpened();
            }
            else if (_evt.type.Equals(Globals.ANIM_INIT_LEVEL_ENDED))
            {
                // The intro animation has finished, so the player entry starts next.
                // PLAYER_LEVEL_ENTER_ENDED, handled below, then starts play.
                EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_LEVEL_ENTER, string.Empty));
            }
            else if (_evt.type.Equals(Globals.PLAYER_LEVEL_ENTER_ENDED))
            {
                OnLevelStarts();
            }
            else if (_evt.type.Equals(Globals.RESPAWN_DIALOGUE_START))
            {
                OnRespawnDialog();
            }
            else if (_evt.type.Equals(Globals.PLAYER_START_INPUT))
            {
                OnRespawnDialogEnded();
            }
            else if (_evt.type.Equals(Globals.LEVEL_ENDED))
            {
                OnEndLevelDialog();
            }
            else if (_evt.type.Equals(Globals.ANIM_END_LEVEL_ENDED))
            {
                EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_LEVEL_EXIT, string.Empty));
            }
            else if (_evt.type.Equals(Globals.PLAYER_LEVEL_EXIT_ENDED))
            {
                // Levels above 0 reset energy drops and raise SHOW_LR. Level 0, the tutorial,
                // instead resets game logic and input, advances the level setting and closes the
                // blinds toward FLOW_LOAD_CONTROLLER.
                if (GameCore.Instance.CurrentLevel > 0)
                {
                    EnemyEnergyDropsManager.Instance.OnInitializeBase();
                    OnShowLR();
                }
                else
                {
                    GameLogic.Instance.OnResetLogic();
                    DDInputManager.Instance.CleanUpInput();
                    GameSettings.Instance.LevelsConf.JumpNextLevel();
                    // The target flow travels as the data of CLOSE_BLINDS, the same way LR_ENDED's
                    // data does below.
                    OnLevelEnded(Globals.FLOW_LOAD_CONTROLLER);
                }
            }
            else if (_evt.type.Equals(Globals.PLAYER_DIED_ENDED))
            {
                OnPlayerDiedEnded();
            }
            else if (_evt.type == Globals.PLAYER_KILL_END_LEVEL_ENEMY)
            {
                OnEndLevelEnemyKilled();
            }
            else if (_evt.type == Globals.PLAYER_DIED)
            {
                OnPlayerDied();
            }
            else if (_evt.type == Globals.LR_ENDED)
            {
                OnLevelEnded(_evt.data);
            }
            else if (_evt.type == Globals.SHOW_BOSS_COMIC)
            {
                OnBossComic();
            }
            else if (_evt.type == Globals.SHOW_BOSS_COMIC_ENDED)
            {
                OnBossComicEnded();
            }
            else if (_evt.type == Globals.PLAYER_RESTART_LEVEL)
            {
                OnPlayerRestart();
            }
            else if (_evt.type == Globals.PLAYER_RESTART_LEVEL_DIED)
            {
                OnPlayerDiedRestart();
            }
            else if (_evt.type == Globals.NEW_RESPAWN_POS)
            {
                // Crossing a checkpoint also closes out the current played-time segment.
                OnSavePlayedTime();
            }
            else if (_evt.type == Globals.JUMP_TO_RESPAWN)
            {
                OnRespawnPlayer();
            }
        }

        private void OnRespawnPlayer()
        {
            EnemyEnergyDropsManager.Instance.OnInitializeBase();
        }

        /// <summary>
        /// Passes the seconds since the last mark to SetPlayedTime, then moves the mark to now.
        /// Example: mark 100.0 and now 160.5 pass 60.5, and the next call counts from 160.5.
        /// </summary>
        private void OnSavePlayedTime()
        {
            PlayerSettings.Instance.SetPlayedTime(Time.realtimeSinceStartup - GameCore.Instance.playedTime);
            GameCore.Instance.playedTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Restart after death. It does what OnPlayerRestart does, but also resets energy drops and
        /// raises the died-blinds event instead of the plain one.
        /// </summary>
        private void OnPlayerDiedRestart()
        {
            isPlayerDead = true;
            numEndEnemyDest = 0;
            // Stopping the pending finish timer keeps a level from ending when its last enemy fell
            // just before the restart.
            if (endLevelCoroutine != null)
            {
                LevelLoader.StopGivenCoroutine(endLevelCoroutine);
                endLevelCoroutine = null;
            }
            AnalyticsManager.Instance.AddLevelStartEvent();
            
            EnemyEnergyDropsManager.Instance.OnInitializeBase();

            DDScoreManager.Instance.OnResetScoreValues();
                // The data carries BLINDS_OPENED, the event OnEvent answers by restarting the
                // intro or the player entry.
                EventManager.Instance.RaiseEvent(new EventType(Globals.OPEN_CLOSED_DIED_BLINDS,
                    Globals.BLINDS_OPENED));

            GameCore.Instance.Reset();
            OnStartMusic();
        }

        private void OnPlayerRestart()
        {
            // isPlayerDead stays true until PLAYER_START_INPUT or the next level start clears it,
            // so kills made meanwhile are not counted.
            isPlayerDead = true;
            numEndEnemyDest = 0;
            if (endLevelCoroutine != null)
            {
                LevelLoader.StopGivenCoroutine(endLevelCoroutine);
                endLevelCoroutine = null;
            }
            DDScoreManager.Instance.OnResetScoreValues();
            AnalyticsManager.Instance.AddLevelStartEvent();
            
            EventManager.Instance.RaiseEvent(new EventType(Globals.OPEN_CLOSED_BLINDS,
                Globals.BLINDS_OPENED));

            GameCore.Instance.Reset();
            OnStartMusic();
        }

        /// <summary>
        /// Registers controls again before scrolling resumes, undoing the STOP_SCROLL raised in
        /// OnBossComic.
        /// </summary>
        private void OnBossComicEnded()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.REGISTER_CONTROLS, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_SCROLL, string.Empty));
        }

        private void OnBossComic()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.BOSS_COMIC_START, string.Empty));
        }

        /// <summary>
        /// A plain death only halts counting and the finish timer. Score, blinds and music are left
        /// to PLAYER_DIED_ENDED and the restart events.
        /// </summary>
        private void OnPlayerDied()
        {
            isPlayerDead = true;
            numEndEnemyDest = 0;
            if (endLevelCoroutine != null)
            {
                LevelLoader.StopGivenCoroutine(endLevelCoroutine);
                endLevelCoroutine = null;
            }
        }

        /// <summary>
        /// Counts end-of-level enemy kills. Example: on level 2 with finalEnemiesCount[1] = 4, the
        /// fourth kill starts a 3-second timer that calls OnLevelFinished.
        /// </summary>
        private void OnEndLevelEnemyKilled()
        {
            if (isPlayerDead)
            {
                return;
            }
            numEndEnemyDest++;
            // Only the exact match fires, so kills beyond the target start no second timer.
            if (numEndEnemyDest == finalEnemiesCount[GameCore.Instance.CurrentLevel-1])
            {
                endLevelCoroutine = StartCoroutine(new Timer(3f, false, OnLevelFinished).Start());
                // Invincibility covers the 3 seconds, because a death would cancel the timer in
                // OnPlayerDied.
                GameCore.Instance.player1.Invincible = true;
                // Player 2 is made invincible only in two-player co-op.
                if (GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP))
                {
                    GameCore.Instance.player2.Invincible = true;
                }
            }
        }

        /// <summary>
        /// With story skipping on, this jumps straight to ANIM_END_LEVEL_ENDED, which starts the
        /// player exit. Otherwise LEVEL_ENDED first runs the end dialog and its animation.
        /// </summary>
        private void OnLevelFinished()
        {
            if (GameSettings.Instance.IsSkipStoryEnabled())
            {
                EventManager.Instance.RaiseEvent(new EventType(Globals.ANIM_END_LEVEL_ENDED, string.Empty));
            }
            else
            {
                EventManager.Instance.RaiseEvent(new EventType(Globals.LEVEL_ENDED, string.Empty));
            }
        }

        /// <summary>
        /// The same skip choice applies at the start. Skipping goes straight to the player entry.
        /// Otherwise the intro animation plays first, and ANIM_INIT_LEVEL_ENDED leads to the entry.
        /// </summary>
        private void OnBlindsOpened()
        {
            if (GameSettings.Instance.IsSkipStoryEnabled())
            {
                EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_LEVEL_ENTER, string.Empty));
            }
            else
            {
                EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_INIT_LEVEL, string.Empty));
            }
        }

        private void OnLevelStarts()
        {
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_LevelStart);
			// Level 0 hands control to the tutorial and skips everything below. Every other level
			// disables good mode, resets both players, unpauses, refreshes lives, starts scrolling
			// and marks played time.
			if(GameCore.Instance.CurrentLevel == 0 )
			{
				EventManager.Instance.RaiseEvent(new EventType(Globals.START_TUTORIAL, string.Empty));
			}
			else
			{
	            GameCore.Instance.player1.IsGoodModeEnabled = false;
	            // Both players are reset here even outside co-op.
	            GameCore.Instance.player2.IsGoodModeEnabled = false;
	            
				isPlayerDead = false;
				GameCore.Instance.player1.OnResetPlayerData();
				GameCore.Instance.player2.OnResetPlayerData();
				GameCore.Instance.IsGamePaused = false;

				EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_PLAYER_LIVES, string.Empty));
				EventManager.Instance.RaiseEvent(new EventType(Globals.START_SCROLL, string.Empty));

                // Also adds the time since the previous mark, such as the intro, before timed play
                // begins.
                OnSavePlayedTime();
			}

        }

        private void OnEndLevelDialog()
        {
            // Clears input and stops scrolling before the end-of-level animation starts.
            DDInputManager.Instance.CleanUpInput();
            EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_END_LEVEL, string.Empty));
        }

        private void OnShowLR()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.SHOW_LR, string.Empty));

            OnSavePlayedTime();
        }

        /// <summary>
        /// data names the next flow and is passed on with CLOSE_BLINDS. It is FLOW_LOAD_CONTROLLER
        /// after the tutorial, and otherwise whatever LR_ENDED carried.
        /// </summary>
        private void OnLevelEnded(string data)
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, data));
            OnSavePlayedTime();
        }

        /// <summary>
        /// Failed-level path: input is cleared, then the failure blinds close.
        /// </summary>
        private void OnPlayerDiedEnded()
        {
            DDInputManager.Instance.CleanUpInput();
            EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS_FAILED, string.Empty));
        }

        private void OnRespawnDialog()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_RESPAWN, string.Empty));
        }

        private void OnRespawnDialogEnded()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.END_ANIMATION_RESPAWN, string.Empty));
            // From here on, end-of-level kills count again.
            isPlayerDead = false;
        }
    }
}
