using DimensionDrive.Core.Configuration;
using DimensionDrive.Enemies.EnergyDrops;
using DimensionDrive.Weapons.Player;
using UnityEngine;

/// <summary>
/// The state the whole game shares: the level being played and how it was chosen, both players'
/// data, the level's tuning and the flags the scenes check (pause, comic, dashing, menu visits).
/// </summary>
public class GameCore
{
    private static GameCore instance;

    private GameObject debugHUD;

    private GameCore()
    {
        // The menu opens on its title screen until a level sends the player back to it.
        IsMainMenu = true;
        ActiveWeaponMain = PlayerWeaponManager.PlayerWeaponsTypes.Basic;
    }

    public static GameCore Instance
    {
        get
        {
            if (instance == null)
                instance = new GameCore();
            return instance;
        }
    }

    #region Properties

    /// <summary>
    /// The level number: 0 is the tutorial, where a new game starts.
    /// </summary>
    public int CurrentLevel { get; set; }

    /// <summary>
    /// Made anew for each level by Initialize (null before the first level). Both exist in every
    /// mode, so single-player code can read player2 too.
    /// </summary>
    public PlayerData player1 { get; private set; }
    public PlayerData player2 { get; private set; }

    /// <summary>
    /// The current level's movement and scroll tuning, built by Initialize.
    /// </summary>
    public LevelData LeveDataInfo { get; private set; }

    public PlayerWeaponManager.PlayerWeaponsTypes ActiveWeaponMain { get; set; }

    public bool IsMirrorLevel { get; set; }
    public bool IsGamePaused { get; set; }
    public bool IsGameComic { get; set; }
    public bool IsMainMenu { get; set; }
    public bool IsFirstTime { get; set; }
    public bool IsPlayer1Dashing { get; set; }
    public bool IsPlayer2Dashing { get; set; }

    /// <summary>
    /// Development builds are every build but the release one.
    /// </summary>
    public bool IsDevBuild
    {
        get { return !GameSettings.Instance.IsReleaseBuild(); }
    }

    /// <summary>
    /// Time.realtimeSinceStartup at the last play-time mark.
    /// </summary>
    public float playedTime { get; set; }

    /// <summary>
    /// Screen aspect ratio, set by LevelData.
    /// </summary>
    public float SpeedRatio { get; set; }

    public IOController inputController { get; set; }

    /// <summary>
    /// The object holding the DebugHUD overlay, looked up on first use and again once the scene
    /// that held it is gone.
    /// </summary>
    public GameObject DebugHUD
    {
        get
        {
            if (debugHUD == null)
                debugHUD = Object.FindObjectOfType<global::DebugHUD>().gameObject;
            return debugHUD;
        }
    }

    #endregion

    /// <summary>
    /// Called as a level scene loads: builds the level's tuning and both players' data, and
    /// clears the pause and dash flags.
    /// </summary>
    public void Initialize()
    {
        LeveDataInfo = new LevelData();
        player1 = new PlayerData();
        player2 = new PlayerData();
        IsGamePaused = false;
        IsPlayer1Dashing = false;
        IsPlayer2Dashing = false;
    }

    /// <summary>
    /// Called on a restart or exit: clears the pause and dash flags and refills both ships. Lives
    /// and playing state are left to the level start.
    /// </summary>
    public void Reset()
    {
        IsGamePaused = false;
        IsPlayer1Dashing = false;
        IsPlayer2Dashing = false;
        player1.Reset();
        player2.Reset();
    }

    /// <summary>
    /// Sends every pooled object back to its pool: enemies, both sides' bullets, explosions, hit
    /// effects and energy drops.
    /// </summary>
    public void OnResetPools()
    {
        EnemyManager.Instance.OnDespawnAll();
        EnemyWeaponsManager.Instance.OnInitializeBase();
        PlayerWeaponManager.Instance.OnInitializeBase();
        ExplosionsManager.Instance.OnInitializeBase();
        EffectsManager.Instance.OnInitializeBase();
        EnemyEnergyDropsManager.Instance.OnInitializeBase();
    }

    #region Asset bundle callbacks

    public void OnSharedLoaded()
    {
        Debug.Log("Asset bundle loaded: shared");
    }

    public void OnW1Loaded()
    {
        Debug.Log("Asset bundle loaded: w1_levels");
    }

    public void OnW2Loaded()
    {
        Debug.Log("Asset bundle loaded: w2_levels");
    }

    public void OnW3Loaded()
    {
        Debug.Log("Asset bundle loaded: w3_levels");
    }

    #endregion
}
