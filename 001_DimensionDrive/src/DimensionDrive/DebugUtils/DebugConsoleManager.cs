/*
 * Exposes cheat commands to the Opencoding command console in debug builds and destroys its object
 * in other builds. Start registers every CommandHandler-marked method of this instance. Each
 * command then acts on the game singletons: unlocking levels, player invincibility, lives and the
 * current weapon.
 */
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Weapons.Player;
using Opencoding.CommandHandlerSystem;

namespace DimensionDrive.DebugUtils
{
    public class DebugConsoleManager: TAGameObject
    {
        private void Start()
        {           
            if( !GameSettings.Instance.IsDebugBuild() ) {
                Destroy(this.gameObject);
                return;
            }
            
            // Reached only in debug builds, so a destroyed instance never registers commands.
            CommandHandlers.RegisterCommandHandlers(this);
           
        }

        [CommandHandler(Description = "Unlock all levels")]
        private void UnlockAll()
        {
            PlayerSettings.Instance.UnlockAllLevels();
            Debug.Log("Unlocking all levels");
        }

        [CommandHandler]
        private void EndGame()
        {
           Debug.Log("Game is over");
        }

        [CommandHandler(Description = "Restarts the level")]
        private void RestartLevel()
        {
            Debug.Log("Game is over");
        }

        [CommandHandler(Description = "Makes player invincible")]
        private void PlayerInvincible()
        {
            // Each call flips the current state, so calling it twice restores the original state.
            GameCore.Instance.player1.Invincible =  !GameCore.Instance.player1.Invincible; 
            
            // In two-player co-op the second player is flipped as well; in other modes only player
            // 1 changes.
            if (GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP))
            {
                GameCore.Instance.player2.Invincible = !GameCore.Instance.player2.Invincible;
            }
        }

        [CommandHandler(Description = "Increases player lives by N")]
        private void PlayerIncreaseLives(int numLives)
        {
            // Any int is added to player 1's lives, so a negative N lowers them. The event lets
            // UPDATE_PLAYER_LIVES listeners pick up the new count.
            GameCore.Instance.player1.Lives += numLives;
            EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_PLAYER_LIVES, string.Empty));
        }

        [CommandHandler(Description = "Fire Simple weapon")]
        private void PlayerFireSimple()
        {
            PlayerWeaponManager.Instance.SwitchWeapon(PlayerWeaponManager.PlayerWeaponsTypes.Basic);
        }

        [CommandHandler(Description = "Fire Evolved Weapon")]
        private void PlayerFireEvolved()
        {
            PlayerWeaponManager.Instance.SwitchWeapon(PlayerWeaponManager.PlayerWeaponsTypes.BasicEvolved);
        }

        [CommandHandler(Description = "Fire Rebound")]
        private void PlayerFireRebound()
        {
            PlayerWeaponManager.Instance.SwitchWeapon(PlayerWeaponManager.PlayerWeaponsTypes.Rebound);
        }
    }
}
