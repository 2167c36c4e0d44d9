using UnityEngine;
using ObdaRex;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Core.Configuration;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Audio;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Player
{
    /// <summary>
    /// Class that contains energy info for player
    /// </summary>
    public class PlayerEnergy
    {

        /// <summary>
        /// Class with all the poossible energy status
        /// </summary>
        private enum ENERGY_STATUS
        {
            NORMAL = 0,
            WARNING_ENABLED,
            WARNING_WAITING
        }

        /// <summary>
        /// Current status of Energy 
        /// </summary>
        private ENERGY_STATUS status;

        /// <summary>
        /// Current energy [left]
        /// </summary>
        private float energyL;

        /// <summary>
        /// Current eneryg [right]
        /// </summary>
        private float energyR;

        /// <summary>
        /// Energy wanring limit
        /// </summary>
        private float energyWarning;

        /// <summary>
        /// Relative amount of energy [recharge based in speed]
        /// </summary>
        private float relAmount;

        /// <summary>
        /// Relative amount of energy in coffop mode
        /// </summary>
        private float relAmount2P;

        /// <summary>
        /// COnstructor
        /// </summary>
        public PlayerEnergy()
        {
            // The listener is added on construction and never removed, so each instance keeps
            // getting energy drops.
            EventManager.Instance.AddEventListener(Globals.ENERGY_DROP, OnEvent);
            status = ENERGY_STATUS.NORMAL;
            ResetEnergy();
        }

      

        #region Properties

        /// <summary>
        /// Get and set left energy
        /// </summary>
        public float leftEnergy
        {
            get
            {
                return energyL;
            }

            protected set
            {
                energyL = value;

                // Energy is capped at 1 but has no lower limit here; only CanFire sets it to
                // exactly 0.
                if (energyL > 1)
                    energyL = 1;
            }
        }

        /// <summary>
        /// Force left energy
        /// </summary>
        /// <param name="energy">Energy to force</param>
        public void SetLeftEnergy(float energy)
        {
            leftEnergy = energy;
        }

        /// <summary>
        /// Right energy
        /// </summary>
        public float rightEnergy
        {
            get
            {
                return energyR;
            }

            protected set
            {
                energyR = value;

                if (energyR > 1)
                    energyR = 1;
            }
        }

        #endregion

        /// <summary>
        /// Method to reset all data and variables to initial value
        /// </summary>
        public void ResetEnergy()
        {
            // Recharge rates are per second, scaled by deltaTime: 0.15 refills the bar from empty
            // in about 6.7 s solo, 0.065 in about 15.4 s in co-op.
            relAmount = 0.15f;
            relAmount2P = 0.065f;
            // The low-energy warning starts below 30% of the bar.
            energyWarning = 0.3f;
            leftEnergy = 1;
            rightEnergy = 1;

            status = ENERGY_STATUS.NORMAL;
        }

        /// <summary>
        /// Method to process events
        /// </summary>
        /// <param name="_e"></param>
        public void OnEvent(EventType _e)
        {
           
            if (_e.type == Globals.ENERGY_DROP)
            {
                // Assumes every ENERGY_DROP event is an EventEnemyDie; another type here would
                // fail the cast.
                EventEnemyDie myEvent = (EventEnemyDie)_e;
                OnEnemyDestroyed(myEvent.energyGiven, myEvent.isLeft);

            }
        }

        /// <summary>
        /// Method that in each update reloads the amount of energy consumed
        /// </summary>
        public void OnReloadEnergy(bool isLeftActive)
        {
            
            // On mirror levels the side flag is inverted; a true result picks the left bar in
            // firing, drops and checks, but the right bar in recharge.
            bool isMirrorPlayer = GameCore.Instance.IsMirrorLevel ? !isLeftActive : isLeftActive;
            float amount;
            if (GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP))
            {
                amount = relAmount2P;
            }
            else
            {
                amount = relAmount;
            }
            if (isMirrorPlayer)
            {
                rightEnergy += amount * Time.deltaTime;

            }
            else
            {
                leftEnergy += amount * Time.deltaTime;
            }
            CheckEnergyLevels(isLeftActive);

            EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_ENERGY, string.Empty));
        }

        /// <summary>
        /// Method to process when player fires
        /// </summary>
        public void OnWeaponFired(bool isLeftActive)
        {
            bool isMirrorPlayer = GameCore.Instance.IsMirrorLevel ? !isLeftActive : isLeftActive;
            if (isMirrorPlayer)
            {
                leftEnergy -= PlayerWeaponManager.Instance.WeaponConsumption;

            }
            else
            {

                rightEnergy -= PlayerWeaponManager.Instance.WeaponConsumption;
            }

            CheckEnergyLevels(isLeftActive);
            EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_ENERGY, string.Empty));
        }

        /// <summary>
        /// Method to proces when an enemy is destroyed
        /// </summary>
        /// <param name="_energy">Energy given to player</param>
        private void OnEnemyDestroyed(float _energy, bool isLeftActive)
        {
            
            bool isMirrorPlayer = GameCore.Instance.IsMirrorLevel ? !isLeftActive : isLeftActive;
            if (isMirrorPlayer)
            {
                leftEnergy += _energy;
                
            }
            else
            {
                rightEnergy += _energy;
            }
        }

        /// <summary>
        /// Method to know if can fire 
        /// </summary>
        /// <returns>true if can fire</returns>
        public bool CanFire(bool isLeftActive)
        {
            bool isMirrorPlayer = GameCore.Instance.IsMirrorLevel ? !isLeftActive : isLeftActive;
            float health = isMirrorPlayer ? leftEnergy : rightEnergy;
            float weaponConsum = PlayerWeaponManager.Instance.WeaponConsumption;


            // Firing needs more energy than one shot costs; e.g. 0.2 left and a 0.2 cost refuses
            // the shot and sets that bar to 0.
            if (health - weaponConsum <= 0)
            {

                if (isMirrorPlayer)
                {
                    leftEnergy = 0; // Set 0 to left energy 
                }
                else
                {
                    rightEnergy = 0; // Set 0 to right engie
                }
                return false; // Can't fire
            }
            return true; // Can fire
        }

        /// <summary>
        /// Method to check the energy levels in each update
        /// </summary>
        public void CheckEnergyLevels(bool isLeftActive)
        {
            // Callers pass the unmirrored flag; it is inverted here on mirror levels, as in firing.
            bool isMirrorPlayer = GameCore.Instance.IsMirrorLevel ? !isLeftActive : isLeftActive;
            if (isMirrorPlayer)
            {
                // One status is shared by both bars, so a warning on one side blocks a new warning
                // on the other until it clears.
                if (leftEnergy < energyWarning && status.Equals(ENERGY_STATUS.NORMAL))
                {
                    // The low-energy sound plays only outside co-op; the warning event is raised
                    // in every mode.
                    if (GameSettings.Instance.GameMode!=GameSettings.GAME_MODES.TWO_PLAYER_COOP)
                    {
                        DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Energy_Low);
                    }
                    
                    EventManager.Instance.RaiseEvent(new EventType(Globals.ENERGY_WARNING, string.Empty));
                    status = ENERGY_STATUS.WARNING_ENABLED;

              
                }
                else if (leftEnergy > energyWarning && status.Equals(ENERGY_STATUS.WARNING_ENABLED))
                {
                    // After energy climbs back above the limit, a new warning is blocked for 2
                    // seconds before returning to normal.
                    GameLogic.Instance.StartCoroutine( new Timer(2, false, OnEnableLeftEnergy).Start());
                    status = ENERGY_STATUS.WARNING_WAITING;

      
                }
            }
            else
            {

                if (rightEnergy < energyWarning && status.Equals(ENERGY_STATUS.NORMAL))
                {
                    
                    if (GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
                    {
                        DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Energy_Low);
                    }
                    EventManager.Instance.RaiseEvent(new EventType(Globals.ENERGY_WARNING, string.Empty));
                    status = ENERGY_STATUS.WARNING_ENABLED;

                 
                }
                else if (rightEnergy > energyWarning && status.Equals(ENERGY_STATUS.WARNING_ENABLED))
                {
                    GameLogic.Instance.StartCoroutine(new Timer(2, false, OnEnableRightEnergy).Start());
                    status = ENERGY_STATUS.WARNING_WAITING;

                
                }
            }
        }

        /// <summary>
        /// Method to enable energy after 2sec.
        /// </summary>
        private void OnEnableLeftEnergy()
        {
            status = ENERGY_STATUS.NORMAL;
        }

        private void OnEnableRightEnergy()
        {
            status = ENERGY_STATUS.NORMAL;
        }
    }
}
