using System.Collections;
using UnityEngine;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Input.IOControllers;
using DimensionDrive.Scene;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Achievements;

public class LevelAsyncLoader : ObdaRex.TAGameObject
{
    [SerializeField] private int forceLevel = 0;
    [SerializeField] private bool _isGodModeEnabled;
    [SerializeField] private bool _isMirrorLevel;
    [SerializeField] private bool _checkMainElements;

    ///** PLAY ITS TESTS PURPOSES **/
    [SerializeField] private GameSettings.DIFFICULTY_MODES difficultyMode;
    [SerializeField] private PlayerWeaponManager.PlayerWeaponsTypes defaultPlayerWeapon;
    // Cuando en la escena de prueba, forzar que se cargue el nivel.
    // Esto es para que no cargue el nivel + el nivel de la test scene
    [SerializeField] private bool loadLevel = true;
    [SerializeField] private GameSettings.GAME_MODES gameMode = GameSettings.GAME_MODES.ONE_PLAYER;
    /** PLAY ITS TESTS PURPOSES **/

    #region MonoBehaviour Methods

    void OnEnable()
    {
        
    }

    void Awake()
    {
        // The isActive flag keeps the one-time setup in Update from running until it sets the flag
        // to true.
        isActive = false;
        // Me estoy asegurado de que al iniciar cualquier final init, el sistema ya se ha preparado
        GameLogic.Instance.OnInitializeLogic();

        // Primero, lo que hace falta es cargar los assets del juego y todo el sistema, una vez que los tengamos procedemos.
        StartCoroutine(LoadLevelScene());
    }

    /// <summary>
    /// Polls once per frame until the current level's asset bundle is loaded. If it never loads,
    /// this never finishes.
    /// </summary>
    private IEnumerator LoadLevelScene()
    {
        // Primero tenemos que asegurarnos de que la asset bundle del nivel esté cargada.
        while (!AssetsBundleManager.Instance.IsAssetBundleLoaded(DDSceneManager.GetABForLevel(GameCore.Instance.CurrentLevel)))
        {
            yield return null;
        }
        // Cargar la escena del nivel
        DDSceneManager.LoadScene(DDSceneManager.GetABForLevel(GameCore.Instance.CurrentLevel), GameSettings.Instance.GetLevelName(-1), true);
    }

    void Start()
    {
        // Ends every running tween and resets LeanTween, so nothing left over from the previous
        // scene animates into this one.
        LeanTween.cancelAll();
        LeanTween.reset();
        IOController.Instance.OnAssign2PControllers();
        // The "Menus" keyboard map is taken off during gameplay.
        IOController.Instance.GetPCController().UnSetMenusKeyboardLayout();
    }

    void Update()
    {
        // One-time setup that is pushed to the first Update, after every Awake and Start in the
        // scene have run.
        if (isActive)
            return;

        EnemyWeaponsManager.Instance.Initialize();

        StartCoroutine(CheckControllers());

        // Starts Achievements system
        AchievementsManager.Instance.OnRegisterEvents();

        isActive = true;
    }
    #endregion

    #region Private Methods

    private void OnControllersCheckEnded()
    {
        IOController.Instance.ControllerDetection.OnInitialize();
    }

    /// <summary>
    /// Check if there's enough controllers to play in current game mode (CURRENTLY ONLY IN 2P)
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckControllers()
    {
        // Waits half a second before counting controllers, presumably so they have time to
        // register.
        yield return new WaitForSeconds(0.5f);

        if (GameSettings.Instance.GameMode == GameSettings.GAME_MODES.TWO_PLAYER_COOP)
        {
            // Si no hay controles disponibles para alguno de los juegos, nos instancia nuestro propio Widget desde el core directamente.
            if (!IOController.Instance.IsControllerConnected(1) || !IOController.Instance.IsControllerConnected(2))
            {
                // When a controller is missing, detection is started through the widget's
                // callback. On PC that callback fires right away.
                IOController.Instance.OnShowOnShow2PWidget(OnControllersCheckEnded, 2);
            }
            else
            {
                IOController.Instance.ControllerDetection.OnInitialize();
            }
        }
        else
        {
            // When one player, nothing to check (except in the case when keyboard is busy but it is not needed in this moment)
            // But controllers should be AT LEAST 1
            if (!IOController.Instance.IsControllerConnected(1))
            {
                IOController.Instance.OnShowOnShow2PWidget(OnControllersCheckEnded, 1);
            }
            else
            {
                IOController.Instance.ControllerDetection.OnInitialize();
            }
        }
    }
    #endregion
}
