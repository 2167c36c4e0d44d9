/*
 * Boots a level scene. Awake stores the static instance and runs Initialize, which sets up core
 * managers, cameras, the level's boss comic, language, input and players, and subscribes
 * OnLevelLoaded. Start gives the NoScrollLeft and NoScrollRight objects to the enemy, player
 * weapon and enemy weapon managers. When ON_LEVEL_LOADED arrives, OnLevelLoaded prepares weapons,
 * explosions, energy drops, no-scroll objects and localized texts, then raises
 * ON_LEVEL_HAS_LOADED. The static helpers start and stop coroutines on the stored instance.
 */
using System.Collections;
using DimensionDrive.Cameras;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Scene;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.Score;
using DimensionDrive.Input;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;
using EventType = ObdaRex.EventType;

public class LevelLoader : TAGameObject
{
    [Header("Player")] 
    [SerializeField]
    private bool loadPlayer1 = true;
    [SerializeField]
    private bool loadPlayer2 = true;
    [SerializeField]
    private GameObject _player1GO;
    [SerializeField]
    private GameObject _player2GO;
    [SerializeField]
    private GameObject[] finalBossCommics;
	[SerializeField] private PlayerWeaponManager.PlayerWeaponsTypes defaultPlayerWeapon;

    private Transform enemies_left;
    private Transform enemies_right;
    private Transform enemy_pools;
    private GameObject buildText;
    private GameObject[] textObjs;
    /// <summary>
    /// Set in Awake, so the last LevelLoader to wake is the one the static coroutine helpers use.
    /// </summary>
    private static LevelLoader instance = null;

    private void Awake()
    {
        instance = this;
        isActive = false;
        Initialize();
    }

    private void Start()
    {
        GameObject no_scroll_left = GameObject.Find("NoScrollLeft");
        GameObject no_scroll_right = GameObject.Find("NoScrollRight");

        EnemyManager.Instance.NoScrollLeft = no_scroll_left;
        EnemyManager.Instance.NoScrollRight = no_scroll_right;

        PlayerWeaponManager.Instance.LeftSpawner = no_scroll_left;
        PlayerWeaponManager.Instance.RightSpawner = no_scroll_right;

        EnemyWeaponsManager.Instance.noScrollLeft = no_scroll_left;
        EnemyWeaponsManager.Instance.noScrollRight = no_scroll_right;
    }

    private void OnLevelLoaded(EventType evt)
    {
		PlayerWeaponManager.Instance.Initialize(PlayerWeaponManager.PlayerWeaponsTypes.None);
        ExplosionsManager.Instance.InitializeLevelExplosions();
        DimensionDrive.Enemies.EnergyDrops.EnemyEnergyDropsManager.Instance.OnInitializeEnergyDrops();
        DimensionDrive.Level.NoScrollObjects.Instance.OnInitialize();
        EnemyManager.Instance.InitializePlayerRef();
        // Every object tagged TDD is passed to ReplaceTDDbyText for localization.
        textObjs = GameObject.FindGameObjectsWithTag("TDD");
        LocalizationManager.Instance.ReplaceTDDbyText(textObjs);
        
        // The build label is filled only in non-release builds, and only if a Build Text object
        // exists.
        if (!GameSettings.Instance.IsReleaseBuild())
        {
            buildText = GameObject.Find("Build Text");
            if (buildText != null)
            {
                buildText.GetComponent<Text>().text = LocalizationManager.Instance.GetTextForKey("TDD_BUILD_NAME") +" "+
                                                      GameSettings.Instance.GetBuidText();
            }
        }
        
        EventManager.Instance.RaiseEvent(new EventType(Globals.ON_LEVEL_HAS_LOADED, string.Empty));
    }

    private void Initialize()
    {
        GameCore.Instance.Initialize();
        DDScoreManager.Instance.Initialize();
        EventManager.Instance.AddEventListener(Globals.ON_LEVEL_LOADED, OnLevelLoaded);

        PowerUpManager.Instance.InitializeLevel();
		CameraManager.Instance.InitializeCameras();
		// Indexed directly by CurrentLevel, so entry 0 belongs to level 0. Levels past the end of
		// the array, or with a null entry, get no comic.
		if (finalBossCommics.Length > GameCore.Instance.CurrentLevel)
        {
            if(finalBossCommics[GameCore.Instance.CurrentLevel] != null)
		        DDSceneManager.InstantiatePrefab(finalBossCommics[GameCore.Instance.CurrentLevel]);
        }
        LocalizationManager.Instance.LoadLanguage(GameSettings.Instance.Language);
        DDInputManager.Instance.OnInitialize();
        GameCore.Instance.inputController.OnInitialize();

        LevelElements.Instance.Reset();
        // Requires a BackgroundCams object in the scene, since transform is read straight from the
        // Find result.
        LevelElements.Instance.BackgroundsCams = GameObject.Find("BackgroundCams").transform;
        if (loadPlayer1)
        {
            DDSceneManager.Instance.InstantiatePlayer(_player1GO);
        }
        // Player 2 is created only in two-player co-op with loadPlayer2 set.
        if (GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP) && loadPlayer2)
        {
            DDSceneManager.Instance.InstantiatePlayer(_player2GO);
        }
    }
    
    /// <summary>
    /// Logs and returns null when no LevelLoader has woken yet. Otherwise the coroutine runs on the
    /// stored instance.
    /// </summary>
    public static Coroutine MakeCoroutine(IEnumerator coroutine)
    {
        if (!instance)
        {
            Debug.Log("Error in MakeCoroutine");
            return null;
        }
     

        return instance.StartCoroutine(coroutine);
    }

    public static void StopGivenCoroutine(Coroutine _coroutineToStop)
    {
        instance.StopCoroutine(_coroutineToStop);
    }
}
