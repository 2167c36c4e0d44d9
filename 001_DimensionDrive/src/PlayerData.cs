using System.Collections.Generic;
using DimensionDrive.Player;
using UnityEngine;

/// <summary>
/// One player's state: the ship's objects (set by PlayerControl), what the ship is doing, the
/// actions it may use, its movement tuning, lives, shield and energy.
/// </summary>
public class PlayerData
{
    /// <summary>
    /// IDLE, NORMAL and INGAME are older names of the in-play state that callers still use; they
    /// have its value, so every check for "in play" agrees.
    /// </summary>
    public enum PLAYING_STATES
    {
        PLAYING = 0,
        IDLE = PLAYING,
        NORMAL = PLAYING,
        INGAME = PLAYING,
        START_RESPAWN = 1,
        RESPAWNING = 2
    }

    public enum PLAYER_ACTIONS
    {
        FIRE,
        JUMP,
        DASH,
        REVERSE
    }

    /// <summary>
    /// Horizontal movement, which drives the bank tilt.
    /// </summary>
    public enum PLAYER_STATES
    {
        NONE,
        MOVING_LEFT,
        MOVING_RIGHT
    }

    /// <summary>
    /// Vertical movement, which drives the pitch tilt.
    /// </summary>
    public enum PLAYER_VERTICAL
    {
        NONE,
        MOVING_UP,
        MOVING_DOWN
    }

    /// <summary>
    /// The reverse turn: facing up, turning down, facing down, turning back up.
    /// </summary>
    public enum REVERSE_STEPS
    {
        FACING_UP,
        REVERSING_DOWN,
        FACING_DOWN,
        REVERSING_UP
    }

    private const int START_LIVES = 3;

    /// <summary>
    /// The energy level under which the bars warn, the same limit PlayerEnergy warns below.
    /// </summary>
    private const float ENERGY_WARNING = 0.3f;

    public PlayerData()
    {
        energyData = new PlayerEnergy();
        shieldController = new PlayerShield();
        shieldCooldown = 1f;
        Lives = START_LIVES;
        AvailabeActions = new List<PLAYER_ACTIONS>();
    }

    #region Properties

    public int playerNum { get; set; }
    public bool isLeftSide { get; set; }

    public Transform playerTransform { get; set; }
    public Transform PlayerShipMesh { get; set; }
    public Transform PlayerHint { get; set; }
    public Renderer shipRender { get; set; }

    /// <summary>
    /// The ship's position in screen pixels, kept for jumps between the two halves.
    /// </summary>
    public Vector3 PlayerPosScreen { get; set; }

    public PLAYING_STATES PlayingState { get; set; }
    public PLAYER_STATES currentState { get; set; }
    public PLAYER_VERTICAL currentVState { get; set; }
    public REVERSE_STEPS reverseState { get; set; }
    public List<PLAYER_ACTIONS> AvailabeActions { get; set; }

    public float MoveSpeed { get; set; }
    public float PlayerDashDistance { get; set; }
    public float maxRotation { get; set; }
    public float rotationSpeed { get; set; }

    /// <summary>
    /// World z of the last checkpoint; 0 is the level start.
    /// </summary>
    public float RespawnZ { get; set; }

    public int Lives { get; set; }

    /// <summary>
    /// Hits are ignored entirely while set (respawn blink, won level, debug).
    /// </summary>
    public bool Invincible { get; set; }

    /// <summary>
    /// God mode: hits still land but cost no shield.
    /// </summary>
    public bool IsGoodModeEnabled { get; set; }

    public PlayerEnergy energyData { get; private set; }
    public PlayerShield shieldController { get; private set; }

    /// <summary>
    /// Seconds the shield stays up after a bullet hit, during which further bullets do no damage.
    /// </summary>
    public float shieldCooldown { get; set; }

    public int shield
    {
        get { return shieldController.shield; }
        set { shieldController.shield = value; }
    }

    public float EnergyWarning
    {
        get { return ENERGY_WARNING; }
    }

    #endregion

    public void AddShieldPowerUp(int _shieldToReload)
    {
        shieldController.AddShieldPowerUp(_shieldToReload);
    }

    /// <summary>
    /// Takes a hit on the shield; false when the shield could not hold it and the ship is lost.
    /// </summary>
    public bool AbsorveDamage(int _damage)
    {
        if (IsGoodModeEnabled)
            return true;
        return shieldController.ApplyDamage(_damage);
    }

    public void RemoveLives(int _lives)
    {
        Lives -= _lives;
    }

    /// <summary>
    /// The state a ship comes back with after a respawn: no movement tilt, shield and energy full.
    /// </summary>
    public void Reset()
    {
        currentState = PLAYER_STATES.NONE;
        currentVState = PLAYER_VERTICAL.NONE;
        shieldController.ResetShield();
        energyData.ResetEnergy();
    }

    /// <summary>
    /// The state at the start of a level: all lives, in play, not invincible, respawning at the
    /// level start, plus the respawn reset.
    /// </summary>
    public void OnResetPlayerData()
    {
        Lives = START_LIVES;
        PlayingState = PLAYING_STATES.PLAYING;
        Invincible = false;
        RespawnZ = 0f;
        Reset();
    }
}
