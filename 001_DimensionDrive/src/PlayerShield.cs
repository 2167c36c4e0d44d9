using UnityEngine;
using ObdaRex;
using DimensionDrive.Core.Configuration;
using EventType = ObdaRex.EventType;

/// <summary>
/// Class that contains all info about player shield
/// </summary>
public class PlayerShield
{

    /// <summary>
    /// Max possible shield
    /// </summary>
    private int maxShield;

    /// <summary>
    /// Constructor
    /// </summary>
    public PlayerShield()
    {
        ResetShield();
    }

    #region Properties

    /// <summary>
    /// Property to get and set if the shield is active
    /// </summary>
    public bool isShieldActive
    {
        get;
        set;
    }

    /// <summary>
    /// Property to get and set actual ship life
    /// </summary>
    public int shield
    {
        get;
        set;
    }

    #endregion

    /// <summary>
    /// Method to revert all data and variables to initial value
    /// </summary>
    public void ResetShield()
    {
        isShieldActive = false;
        // Difficulty sets the starting and maximum shield; any other mode keeps the previous
        // values.
        switch (GameSettings.Instance.difficultyMode)
        {
            case GameSettings.DIFFICULTY_MODES.NORMAL:
                shield = 4;
                maxShield = 4;
                break;
            case GameSettings.DIFFICULTY_MODES.HARD:
                shield = 4;
                maxShield = 4;
                break;
            case GameSettings.DIFFICULTY_MODES.EXTREME:
                shield = 0;
                maxShield = 1;
                break;
            // With a maximum of 0, shield power-ups can never add anything.
            case GameSettings.DIFFICULTY_MODES.WTF:
                shield = 0;
                maxShield = 0;
                break;
            default:
                break;
        }

      

        // Raised on every reset so the shield display matches the new values.
        EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_SHIELD, string.Empty));
    }

    /// <summary>
    /// Method to enable the shield
    /// </summary>
    public void OnEnableShield()
    {
        isShieldActive = true;
    }

    /// <summary>
    /// Method to disable theshield
    /// </summary>
    public void OnDisableShield()
    {
        isShieldActive = false;
    }

    /// <summary>
    /// Accessor to get the max posible life
    /// </summary>
    /// <returns></returns>
    public int GetMaxShield()
    {
        return maxShield;
    }

    /// <summary>
    /// Method to add shield or ship life to player
    /// </summary>
    /// <param name="_shieldToReload">Shield or ship to reload</param>
    public void AddShieldPowerUp(int _shieldToReload)
    {
        // Clamps to the maximum, e.g. 3 plus 2 with a maximum of 4 gives 4.
        if (shield + _shieldToReload > maxShield)
        {
            shield = maxShield;
        }
        else
        {
            shield += _shieldToReload;
        }

        EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_SHIELD, string.Empty));
    }
    
 
    /// <summary>
    /// Method to aply damage in the ship
    /// </summary>
    /// <param name="_damage">The damage to apply</param>
    /// <returns>true if survives, false if dies</returns>
    public bool ApplyDamage(int _damage)
    {
        bool isAlive = false;

        shield -= _damage;

        // Reaching exactly zero still counts as alive; only a negative shield means death. The
        // value can stay negative.
        if (shield >= 0)
        {
            isAlive = true;
        }


        EventManager.Instance.RaiseEvent(new EventType(Globals.UPDATE_SHIELD, string.Empty));

        return isAlive;
    }
}
