/*
 * Runs one player's ship. Start subscribes to game events and binds this ship to the shared
 * GameCore player data. It then builds the rotation, reverse, jump, fire, move and dash helpers,
 * and all of them read and write that same PlayerData object. OnEvent routes each event: level
 * enter and exit play appear animations, collisions go through ConsumeShields, and scroll start,
 * pause end or REGISTER_CONTROLS bind this player's inputs in DDInputManager. A failed shield
 * absorb calls Die, which sets START_RESPAWN; the next Update starts the Respawn coroutine, which
 * runs a timed sequence and ends back in PLAYING. In two-player co-op, the shared respawn events,
 * camera death call and shield regen timer come only from player 2.
 */
using UnityEngine;
using System.Collections;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Score;
using DimensionDrive.Input;
using DimensionDrive.Player;
using DimensionDrive.Player.PlayerActions;
using DimensionDrive.Cameras;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using EventType = ObdaRex.EventType;

/// <summary>
/// Inherits myTransform from TAGameObject; Start points it at this object's parent, the rig that
/// movement, jump, respawn and level-entry tweens act on.
/// </summary>
public class PlayerControl : TAGameObject
{
	private PlayerMove playerMove;
    public Transform playerHint;
    /// <summary>
    /// Must carry an EnginesLateralControler component, fetched once in OnInitializePlayer for
    /// PlayerMove.
    /// </summary>
    public Transform lateralThursters;
    /// <summary>
    /// Must carry an EnginesControler component, fetched once in OnInitializePlayer for PlayerMove.
    /// </summary>
    public Transform mainThurster;

    /// <summary>
    /// A value of 1 selects player1 data, the left side, the NoScrollLeft parent and the PAUSE_GAME
    /// listener, and it raises the level enter and exit ended events; any other value is handled as
    /// player 2.
    /// </summary>
    public int playerNum;

	#region Inspector
	[SerializeField] private ShieldIndicator ShieldController;
	[SerializeField] private GameObject DashEffect;
	[SerializeField] private Animator shipAnimator;
	[SerializeField] private PlayerTrigger PlayerTrigger;

	/// <summary>
	/// Period in seconds of the shield regen Timer, which runs only in NORMAL difficulty.
	/// </summary>
	[SerializeField] private int shieldReloadTime =10;
	[SerializeField] private GameObject spaceShipGO;
	[SerializeField] private GameObject playerHintGO;
	[SerializeField] private GameObject playerCannonsGO;
	/// <summary>
	/// Passed to PlayerWeaponManager.OnInitializeCanons together with playerNum on every
	/// initialization.
	/// </summary>
	[SerializeField] private GameObject[] playerCannons;

	/// <summary>
	/// Activated and wired to the jump warning only in NORMAL difficulty; otherwise its callbacks
	/// stay unset.
	/// </summary>
	[SerializeField] private PlayerWarningHintControl warningHintControl;
	[SerializeField] private GameObject jumpWarningHintGO;

	/// <summary>
	/// Shown only while the ManticoreAppearIN or ManticoreAppearOUT animation plays on appearAnim.
	/// </summary>
	[SerializeField] private GameObject appearInGo;
	[SerializeField] private Animator appearAnim;
	#endregion

	#region Readonly state
	/// <summary>
	/// Re-read from GameCore on each initialization and supplies speed, dash distance and rotation
	/// limits.
	/// </summary>
	private LevelData myLevelData;
    #endregion

    private PlayerRotation rotationControl;
    private PlayerReverse reverseControl;
    private PlayerJump _jumpControl;

    /// <summary>
    /// OnRegisterJumpAction binds this helper's OnJump and OnJumpUp, so OnInitializePlayer must
    /// have run before controls are registered.
    /// </summary>
    public PlayerJump PlayerJump
    {
        get { return _jumpControl; }
        private set { _jumpControl = value; }
    }

    private PlayerDash playerDash;
    private PlayerFire playerFire;

    //control
    private PlayerData playerData;
    /// <summary>
    /// The player not controlled by this instance; OnShieldReload also grants it one shield.
    /// </summary>
    private PlayerData otherPlayerData;  
    private PlayerJumpWarningControl jumpWarningControl;
    /// <summary>
    /// Kept so that a re-initialization can stop the previous regen timer before starting another
    /// one, which keeps the timers from stacking.
    /// </summary>
    private Coroutine shieldRegenRoutine;

    /// <summary>
    /// Listeners are added before OnInitializePlayer runs, but that call finishes within this same
    /// method, so every handler sees built helpers.
    /// </summary>
    private void Start()
    {
        // The visible ship is a child of this object, so the parent rig is the transform that gets
        // moved and reparented.
        myTransform = transform.parent;
        EventManager.Instance.AddEventListener(Globals.START_SCROLL, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_LEVEL_ENTER, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_LEVEL_EXIT, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PAUSE_ENDED, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_COL_ENMEY, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_COL_WEAPON, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_COL_ENV, OnEvent);
        EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, OnEvent);
        EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PU_ADD_SHIELD, OnEvent);
        EventManager.Instance.AddEventListener(Globals.REGISTER_CONTROLS , OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);

        // Starts hidden; PlayerDash receives the same object in OnInitializePlayer.
        DashEffect.SetActive(false);
        // Only player 1 listens for PAUSE_GAME, so each pause event toggles the shared pause flag
        // once rather than once per ship.
        if (playerNum == 1)
            EventManager.Instance.AddEventListener(Globals.PAUSE_GAME, OnEvent);

        OnInitializePlayer();
    }

    /// <summary>
    /// Also runs on PLAYER_RESTART_LEVEL and PLAYER_RESTART_LEVEL_DIED, so each step here is
    /// written to repeat: helpers and the action list are rebuilt, and the regen coroutine is
    /// stopped before it is restarted.
    /// </summary>
    private void OnInitializePlayer()
    {
        myLevelData = GameCore.Instance.LeveDataInfo;

        // Any playerNum other than 1 takes player2 as its own data and player1 as the other
        // player's data.
        playerData = playerNum == 1 ? GameCore.Instance.player1 : GameCore.Instance.player2;
        otherPlayerData = playerNum == 1 ? GameCore.Instance.player2 : GameCore.Instance.player1;

        ShieldController.PlayerData = playerData;

        playerData.PlayerShipMesh = spaceShipGO.transform;
        playerData.PlayerHint = playerHint;

        playerData.playerNum = playerNum;

        // Player 1 is flagged left side, and Update passes that flag to the energy reload; the rig
        // is reparented under EnemyManager's NoScrollLeft container, and player 2's rig goes under
        // NoScrollRight.
        if (playerNum == 1)
        {
            GameCore.Instance.player1.playerTransform = myTransform;
            playerData.isLeftSide = true;

             transform.parent.gameObject.transform.parent = EnemyManager.Instance.NoScrollLeft.transform;
        }
        else
        {
            GameCore.Instance.player2.playerTransform = myTransform;
            playerData.isLeftSide = false;

            transform.parent.gameObject.transform.parent = EnemyManager.Instance.NoScrollRight.transform;
        } 

        // Level tuning is copied into PlayerData before the helpers are constructed from it.
        playerData.MoveSpeed = myLevelData.PlayerMoveSpeed;
		playerData.PlayerDashDistance = myLevelData.PlayerDashDistance;

		playerData.maxRotation = myLevelData.PlayerMaxRotation;
        playerData.rotationSpeed = myLevelData.PlayerRotationsSpeed;

        // Every helper receives the same playerData instance, so a state change made by one is
        // visible to the others and to this class.
        rotationControl = new PlayerRotation(playerData);
        reverseControl  = new PlayerReverse(playerData);
        _jumpControl    = new PlayerJump(playerData, playerHintGO, myTransform);
        playerFire      = new PlayerFire(playerData);

        playerMove      = new PlayerMove(playerData, mainThurster.GetComponent<EnginesControler>(), lateralThursters.GetComponent<EnginesLateralControler>(), myTransform);
		playerDash      = new PlayerDash(playerNum) {PlayerDataRef = playerData, DashEffect = DashEffect};
        // The same call ConsumeShields makes on death, applied here to the newly built PlayerDash.
        playerDash.OnPlayerDied();

        jumpWarningHintGO.SetActive(false);
		if (GameSettings.Instance.difficultyMode == GameSettings.DIFFICULTY_MODES.NORMAL)
		{
            // In co-op only player 2 runs the timer, and OnShieldReload then feeds both ships;
            // with shieldReloadTime 10, every 10 seconds player 2 gains 1 shield and player 1
            // gains 1.
            if(playerNum== 2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            {
                if (shieldRegenRoutine != null)
                    StopCoroutine(shieldRegenRoutine);
                shieldRegenRoutine = StartCoroutine(new Timer(shieldReloadTime, true, OnShieldReload).Start());
            }
            
			warningHintControl.gameObject.SetActive(true);
			jumpWarningHintGO.SetActive(true);
			jumpWarningControl = new PlayerJumpWarningControl();
			jumpWarningControl.OnInitialize(playerData);
			jumpWarningControl.JumpWarning = jumpWarningHintGO;
			jumpWarningControl.OnReset();
			// Collisions seen by the warning hint turn the jump warning on, and leaving them turns
			// it off.
			warningHintControl.OnCollision = jumpWarningControl.OnEnableWarning;
			warningHintControl.OnCollisionExit = jumpWarningControl.OnDisableWarning;
		}

        playerData.PlayerShipMesh.localPosition = Vector3.zero;
        // Ship sits at local origin and the hint 2000 units along x from it: (0+2000, 0, 0).
        playerData.PlayerHint.localPosition = new Vector3(playerData.PlayerShipMesh.localPosition.x+2000, playerData.PlayerShipMesh.localPosition.y, playerData.PlayerShipMesh.localPosition.z);

        playerMove.OnInitPosition();
        OnInitialzeControls();

        // Respawn blinks this renderer by swapping its material's main texture.
        playerData.shipRender = Utils.getChildGameObject(playerData.PlayerShipMesh.gameObject, "Plane008").GetComponent<Renderer>();
			
        PlayerTrigger.OnInitialize(playerData);

        PlayerWeaponManager.Instance.OnInitializeCanons(playerNum, playerCannons);

        reverseControl.OnResetReverse(shipAnimator,playerCannonsGO);
    }

    private void OnInitialzeControls()
    {
		// A new list each time, so actions from a previous level don't carry over; OnDash,
		// OnDashUp, OnFire and OnReverse check it before acting.
		playerData.AvailabeActions = new System.Collections.Generic.List<PlayerData.PLAYER_ACTIONS>();
		playerData.AvailabeActions.Add(PlayerData.PLAYER_ACTIONS.FIRE);
		if (GameSettings.Instance.IsJumpEnabled(GameCore.Instance.CurrentLevel))
			playerData.AvailabeActions.Add(PlayerData.PLAYER_ACTIONS.JUMP);

		// Level 20 always gets REVERSE, whatever IsReverseEnabled returns.
		if (GameSettings.Instance.IsReverseEnabled(GameCore.Instance.CurrentLevel) || GameCore.Instance.CurrentLevel == 20)
			playerData.AvailabeActions.Add(PlayerData.PLAYER_ACTIONS.REVERSE);
		if (GameSettings.Instance.IsDriftEnabled(GameCore.Instance.CurrentLevel))
			playerData.AvailabeActions.Add(PlayerData.PLAYER_ACTIONS.DASH);
    }

    private void OnLevelEnter()
    {
        spaceShipGO.SetActive(false);
        playerHintGO.SetActive(false);

        // A zero duration makes the tween immediate: the rig jumps to y -75 and keeps its current
        // x.
        LeanTween.moveLocal(myTransform.gameObject, new Vector3(myTransform.localPosition.x, -75, 0), 0);

        appearInGo.SetActive(true);
        appearAnim.enabled = true;
        appearAnim.Play("ManticoreAppearIN");

        // Timeline: the ship reappears at 1.2 s through OnEnableManta, and at 1.8 s
        // OnLevelEnterEnded restores the hint and jump animator.
        StartCoroutine(new Timer(1.8f, false, OnLevelEnterEnded).Start());
        StartCoroutine(new Timer(1.2f, false, OnEnableManta).Start());
    }

    private void OnEnableManta()
    {
        spaceShipGO.SetActive(true);
    }

    /// <summary>
    /// Sets spaceShipGO active again even though OnEnableManta already did, so the ship is shown
    /// either way.
    /// </summary>
    private void OnLevelEnterEnded()
    {
        spaceShipGO.SetActive(true);
        appearInGo.SetActive(false);
        appearAnim.enabled = false;
        playerHintGO.SetActive(true);

        _jumpControl.OnEnabeAnimator();
        // Only player 1 raises the ended event, so listeners receive it once per level entry.
        if (playerNum != 1 )
            return;       
        EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_LEVEL_ENTER_ENDED, string.Empty));   
    }

    private void OnLevelExit()
    {
        DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Sector_Clear);

        spaceShipGO.SetActive(false);
        playerHintGO.SetActive(false);
        appearInGo.SetActive(true);
        appearAnim.enabled = true;
        appearAnim.Play("ManticoreAppearOUT");
        // The exit animation gets 2.3 s before OnLevelExitEnded, and only player 1 reports it.
        StartCoroutine(new Timer(2.3f, false, OnLevelExitEnded).Start());
        _jumpControl.OnDisableAnimator();
    }

    private void OnLevelExitEnded()
    {
        if (playerNum != 1)
            return;
        EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_LEVEL_EXIT_ENDED, string.Empty));   
    }
     

    /// <summary>
    /// Single handler for every subscribed event type; each type is matched against the Globals
    /// constants in turn.
    /// </summary>
    private void OnEvent(EventType _evt)
    {
        if (_evt.type.Equals(Globals.START_SCROLL))
        {
            OnAddPlayerControls();
        }
        else if (_evt.type.Equals(Globals.PAUSE_ENDED))
        {
            OnAddPlayerControls();
        }
        else if (_evt.type.Equals(Globals.REGISTER_CONTROLS))
        {
            OnAddPlayerControls();
        }
        else if (_evt.type.Equals(Globals.PLAYER_LEVEL_ENTER))
        {
            OnLevelEnter();
        }
        else if (_evt.type.Equals(Globals.PLAYER_LEVEL_EXIT))
        {
            OnLevelExit();
        }
        else if (_evt.type == Globals.PLAYER_COL_ENMEY)
        {
            // Event data "1" maps to player 1 and any other string maps to 2; ConsumeShields uses
            // that number to choose dash immunity and hit feedback.
            OnEnemyCollision(_evt.data.Equals("1") ? 1 : 2);
        }
        else if (_evt.type == Globals.PLAYER_COL_WEAPON)
        {
            OnEnemyBullets((WeaponColEvent)_evt, _evt.data.Equals("1") ? 1 : 2);
        }
        else if (_evt.type == Globals.PLAYER_COL_ENV)
        {
            OnEnvCollision(_evt.data.Equals("1") ? 1 : 2);
        }
        else if (_evt.type == Globals.NEW_RESPAWN_POS)
        {
            // float.Parse throws FormatException when the event data isn't numeric text.
            OnNewRespawnPoint(float.Parse(_evt.data));
        }
        else if (_evt.type == Globals.PU_ADD_SHIELD)
        {
            // The parsed count is added as shields through AddShieldPowerUp.
            OnShieldPU(int.Parse(_evt.data));
        }
        else if (_evt.type == Globals.PAUSE_GAME)
        {
            // OnPause toggles, so checking the flag first makes PAUSE_GAME only pause and never
            // resume a paused game.
            if (!GameCore.Instance.IsGamePaused)
            {
                OnPause();
            }
        }
        else if (_evt.type == Globals.PLAYER_RESTART_LEVEL || _evt.type == Globals.PLAYER_RESTART_LEVEL_DIED)
        {
            // A restart repeats the full initialization, rebuilding helpers, positions and the
            // action list.
            OnInitializePlayer();
        }
    }

    /// <summary>
    /// Called on each regen Timer tick; it adds 1 shield to this player and, under the same co-op
    /// condition, 1 to the other player.
    /// </summary>
    private void OnShieldReload()
    {
        OnShieldPU(1);

        if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            otherPlayerData.AddShieldPowerUp(1);
    }

    private void OnShieldPU(int _shieldToReload)
    {
       playerData.AddShieldPowerUp(_shieldToReload);
    }
    
    /// <summary>
    /// Stored on PlayerData; it replaces any earlier respawn z.
    /// </summary>
    private void OnNewRespawnPoint(float _newResPosZ)
    {
        playerData.RespawnZ = _newResPosZ;
    }

    /// <summary>
    /// Hitting the environment costs 6 shields, an enemy body costs 1, and a bullet costs the
    /// damage carried by its WeaponColEvent.
    /// </summary>
    private void OnEnvCollision(int playerNum)
    {
        if (playerData.Invincible)
            return;
        ConsumeShields(6, Vector3.zero, playerNum);
    }

    /// <summary>
    /// Bullets are ignored while invincible or while the hit player is dashing.
    /// </summary>
    private void OnEnemyBullets(WeaponColEvent _e, int playerNum)
    {
        if (playerData.Invincible || ((GameCore.Instance.IsPlayer1Dashing && playerNum == 1) || (GameCore.Instance.IsPlayer2Dashing && playerNum == 2)))
            return;

        // Damage and the multiplier reset apply only when the shield isn't already active, so
        // repeated hits during the cooldown cost nothing.
        if (!playerData.shieldController.isShieldActive )
        {
            playerData.shieldController.OnEnableShield();
		// The loss sound plays only if the multiplier was above 1 outside co-op, but RESET_MULTI
		// is raised on every accepted hit.
		if (DDScoreManager.Instance.IntForKey("SC_MULTIPLIER") > 1 && GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_MultiLost);
            EventManager.Instance.RaiseEvent(new EventType(Globals.RESET_MULTI, string.Empty));
            ConsumeShields(_e.damage, _e.impactPosition,playerNum);
        }
        // Runs for every bullet hit, including ignored ones while the shield is up, so each hit
        // schedules another OnDisableShield after shieldCooldown seconds.
        StartCoroutine(new Timer(playerData.shieldCooldown, false, playerData.shieldController.OnDisableShield).Start());
    }

    private void OnEnemyCollision(int playerNum)
    {
        if (playerData.Invincible)
            return;
        ConsumeShields(1, Vector3.zero, playerNum);
    }

    /// <summary>
    /// Adiciona os controles do plyaer para todas as ações
    /// </summary>
    private void OnAddPlayerControls()
    {
        // PLAYING is set even on level 0, where the return below skips all input bindings.
        playerData.PlayingState = PlayerData.PLAYING_STATES.PLAYING;

        if (GameCore.Instance.CurrentLevel == 0)
        return;

        if (playerNum == 1)
		{
			// Only player 1 calls CleanUpInput, before the bindings below are added.
			DDInputManager.Instance.CleanUpInput();
            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Input_Ready);
		}
        // Bindings are keyed by the device control ID from IOController, not by playerNum.
        int PlayerCtrlID = playerNum == 1 ? IOController.Instance.Player1ControlID : IOController.Instance.Player2ControlID;

        OnRegisterFireAction(PlayerCtrlID);
        OnRegisterJumpAction(PlayerCtrlID);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DASH, OnDash, PlayerCtrlID, INPUT_TYPES.ON_KEY_PRESSED);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DASH_UP, OnDashUp, PlayerCtrlID, INPUT_TYPES.ON_KEY_UP);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.REVERSE_DOWN, OnReverse, PlayerCtrlID, INPUT_TYPES.ON_KEY_DOWN);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, PlayerCtrlID, INPUT_TYPES.ON_KEY_UP);

        // Restart on key release is bound only when auto-restart is on.
        if (GameSettings.Instance.GetAutoRestart() && GameCore.Instance.CurrentLevel > 0)
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnRestart, PlayerCtrlID, INPUT_TYPES.ON_KEY_UP);
        
        OnRegisterShipControl(PlayerCtrlID);
    }

	/// <summary>
	/// Analog bindings pass a null action plus a float callback, while digital bindings call the
	/// wrappers, which pass axis 1; analog and digital releases share the same release handlers.
	/// </summary>
	public void OnRegisterShipControl(int controlPlayerNum)
	{
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, null, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED_AXIS, OnPlayerLeftA);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, null, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED_AXIS, OnPlayerRightA);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_R, OnPlayerLeftR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_R, OnPlayerRightR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, null, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED_AXIS, OnPlayerUpA);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, null, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED_AXIS, OnPlayerDownA);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_R, OnPlayerUpR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_R, OnPlayerDownR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);


		DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnPlayerLeft, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnPlayerRight, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_R, OnPlayerLeftR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_R, OnPlayerRightR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);

		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnPlayerDown, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_R, OnPlayerDownR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);


		DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnPlayerUp, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_R, OnPlayerUpR, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
	}

	public void OnRegisterFireAction(int controlPlayerNum)
	{
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnFire, controlPlayerNum, INPUT_TYPES.ON_KEY_PRESSED);
		DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE_UP, OnFireUp, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
	}


	public void OnRegisterJumpAction(int controlPlayerNum)
	{
        // Bound directly to the PlayerJump helper, so jump input bypasses the PlayingState and
        // AvailabeActions checks made in this class.
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.JUMP, PlayerJump.OnJump, controlPlayerNum, INPUT_TYPES.ON_KEY_DOWN);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.JUMP_UP, PlayerJump.OnJumpUp, controlPlayerNum, INPUT_TYPES.ON_KEY_UP);
    }

    /// <summary>
    /// Sets timeScale back to 1 in case the game was paused, clears pause, resets GameCore and
    /// enables IsGoodModeEnabled for both players.
    /// </summary>
    private void OnRestart()
    {
		DDInputManager.Instance.CleanUpInput();
        DDSoundManager.Instance.SetGameMode();

		Time.timeScale = 1f;
		GameCore.Instance.IsGamePaused = false;
		GameCore.Instance.Reset();

		GameCore.Instance.player1.IsGoodModeEnabled = true;
		GameCore.Instance.player2.IsGoodModeEnabled = true;
		EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
		// PLAYER_RESTART_LEVEL goes as the event data; OnEvent reacts to PLAYER_RESTART_LEVEL by
		// re-initializing the player.
		EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, Globals.PLAYER_RESTART_LEVEL));

    }

    private void ConsumeShields(int _damage,Vector3 _pos,int playerNum)
    {
        // The PlayingState check blocks damage during START_RESPAWN and RESPAWNING, so a ship
        // can't die twice in one respawn.
        if (playerData.Invincible || ((GameCore.Instance.IsPlayer1Dashing && playerNum == 1) || (GameCore.Instance.IsPlayer2Dashing && playerNum == 2)) || (playerData.PlayingState != PlayerData.PLAYING_STATES.PLAYING))
            return;
        // AbsorveDamage returning false is treated as death.
        if (!playerData.AbsorveDamage(_damage))
        {
            playerDash.OnPlayerDied();
            // This flag on the shared DDInputManager is not per player.
            DDInputManager.Instance.isInputEnabled = false;
            Die();
            
            // Death effects and PLAYER_DIED run only when the event's player number equals this
            // instance's own.
            if (playerNum == playerData.playerNum)
            {
            
                EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_DIED, string.Empty));
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Explosion);
                ExplosionsManager.Instance.AddPlayerExplosion(myTransform.position, Quaternion.identity);
				IOController.Instance.OnVibrateLong(playerData.playerNum);
            }
        }
        else
        {
            // Vibration, SHIELD_IMPACT and camera shake need the numbers to match, but the impact
            // sound always plays.
            if (playerNum == playerData.playerNum)
            {
                IOController.Instance.OnVibrateShort(playerData.playerNum);
                EventManager.Instance.RaiseEvent(new EventType(Globals.SHIELD_IMPACT, playerNum.ToString()));
                CameraManager.Instance.AddPlayerImpact();
            }
            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Weapon_Impact);
        }
    }
    
    private void Die()
    {
        // Cancels every coroutine on this component, including shield regen, shield disable
        // timers, level tweens' timers and a running Respawn; Respawn restarts the regen itself.
        StopAllCoroutines();
        playerData.PlayingState = PlayerData.PLAYING_STATES.START_RESPAWN;
        // Removes 1 life before Respawn checks for zero lives.
        playerData.RemoveLives(1);
		if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
        CameraManager.Instance.AddPlayerDied();
    }

    private void Update()
    {
        // Energy refills every frame only while PLAYING; the side flag set at initialization is
        // passed through.
        if (playerData.PlayingState == PlayerData.PLAYING_STATES.PLAYING)
        {
            #region ReloadEnergy
            playerData.energyData.OnReloadEnergy(playerData.isLeftSide);
            #endregion         
        }
        else if (playerData.PlayingState == PlayerData.PLAYING_STATES.START_RESPAWN)
        {
            // State moves to RESPAWNING in the same frame, so exactly one Respawn coroutine starts
            // per death.
            StartCoroutine(Respawn());
            playerData.PlayingState = PlayerData.PLAYING_STATES.RESPAWNING;
        }
    }

    private void OnPause()
    {
		// Pause does nothing while a comic is shown.
		if(GameCore.Instance.IsGameComic)
			return;

        // Toggles the shared flag; pausing sets timeScale to 0.00001 and resuming sets it to 1.
        GameCore.Instance.IsGamePaused = !GameCore.Instance.IsGamePaused;
        if (GameCore.Instance.IsGamePaused)
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.ENABLE_PAUSE_MENU, string.Empty));
            Time.timeScale = 0.00001f;
            DDSoundManager.Instance.SetGamePauseMode();
        }
        else
        {
            Time.timeScale = 1f;
            EventManager.Instance.RaiseEvent(new EventType(Globals.DISABLE_PAUSE_MENU, string.Empty));
            DDSoundManager.Instance.SetGameMode();
        }
    }
    /// <summary>
    /// Releasing left returns rotation to origin and clears the horizontal state; vertical state is
    /// separate.
    /// </summary>
    private void OnPlayerLeftR()
    {
        rotationControl.OnBackToOrigin();
        playerData.currentState = PlayerData.PLAYER_STATES.NONE;

        playerMove.OnPlayerLeftR();
    }

	/// <summary>
	/// A digital press counts as full axis deflection, 1.
	/// </summary>
	private void OnPlayerLeft()
	{
		OnPlayerLeftA(1f);
	}

	/// <summary>
	/// axisVal comes from the analog binding.
	/// </summary>
	private void OnPlayerLeftA(float axisVal)
    {
        rotationControl.OnMoveLeft();
        playerData.currentState = PlayerData.PLAYER_STATES.MOVING_LEFT;

        playerMove.OnPlayerLeft(axisVal);
    }

    private void OnPlayerRightR()
    {
        rotationControl.OnBackToOrigin();
        playerData.currentState = PlayerData.PLAYER_STATES.NONE;

        playerMove.OnPlayerRightR();
    } 

	private void OnPlayerRight()
	{
		OnPlayerRightA(1f);
	}

	private void OnPlayerRightA(float axisVal)
    {
        rotationControl.OnMoveRight();
        playerData.currentState = PlayerData.PLAYER_STATES.MOVING_RIGHT;

        playerMove.OnPlayerRight(axisVal);
    }

	private void OnPlayerUp()
	{
		OnPlayerUpA(1f);
	}

	private void OnPlayerUpA(float axisVal)
    {
		rotationControl.OnMoveUp();
        playerData.currentVState = PlayerData.PLAYER_VERTICAL.MOVING_UP;

        playerMove.OnPlayerUp(axisVal);
    }

	/// <summary>
	/// Vertical releases use OnBackToOriginForward and clear only currentVState.
	/// </summary>
	private void OnPlayerUpR()
    {
       
		rotationControl.OnBackToOriginForward();
        playerData.currentVState = PlayerData.PLAYER_VERTICAL.NONE;

        playerMove.OnPlayerUpR();
    }

	private void OnPlayerDownA(float axisVal)
    {
		rotationControl.OnMoveDown();
		playerData.currentVState = PlayerData.PLAYER_VERTICAL.MOVING_DOWN;

		playerMove.OnPlayerDown(axisVal);
    }

	private void OnPlayerDown()
	{
		OnPlayerDownA(1f);
	}

	private void OnPlayerDownR()
    {
		rotationControl.OnBackToOriginForward();
		playerData.currentVState = PlayerData.PLAYER_VERTICAL.NONE;

		playerMove.OnPlayerDownR();
    }

	/// <summary>
	/// Direction comes from the held stick: left gives -1, right gives 1, and with neither held no
	/// dash starts; left wins if both are held.
	/// </summary>
	private void OnDash()
	{
		if (playerData.PlayingState == PlayerData.PLAYING_STATES.PLAYING && playerData.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.DASH))
		{
			if (IOController.Instance.IsLeftPressed(playerNum))
				playerDash.OnDashPressed(-1);
			else if (IOController.Instance.IsRightPressed(playerNum))
				playerDash.OnDashPressed(1);
		}
	}

	private void OnDashUp()
	{
		if (playerData.PlayingState == PlayerData.PLAYING_STATES.PLAYING && playerData.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.DASH))
			playerDash.OnDashReleased();
	}

	public void OnFire()
    {
        if (playerData.PlayingState == PlayerData.PLAYING_STATES.PLAYING && playerData.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.FIRE))
            playerFire.OnFire(playerNum,shipAnimator);
    }

	/// <summary>
	/// Not gated by state or actions, so releasing fire always stops firing.
	/// </summary>
	public void OnFireUp()
    {
        playerFire.OnFireUp(shipAnimator);
    }

    /// <summary>
    ///  Method.
    ///  This is is called when the reverse button is pressed; It Reverse the ship.
    /// </summary>
    private void OnReverse()
    {
        // Rotations stop before the flip, so the reverse animation starts from a still ship.
        if ((playerData.PlayingState == PlayerData.PLAYING_STATES.PLAYING) && playerData.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.REVERSE))
        {
            rotationControl.OnStopRotations();           
            reverseControl.OnSwitchReverse(shipAnimator, playerCannonsGO);
        }
    }

    /// <summary>
    /// Timeline: 0 s reset, 1.5 s sound, 2.0 s lives check, then for remaining lives 2.5 s
    /// PLAYER_RESPAWN_ENDED, 4.5 s invincibility ends, and about 4.5 s the 20 blinks of 0.1 s
    /// finish and PLAYING returns; WaitForSeconds uses scaled time.
    /// </summary>
    private IEnumerator Respawn()
    {
        OnResetPlayerStatus();

        rotationControl.OnResetRotation();
        playerFire.OnReset();

        // Raises the hint 1000 units in y, the same lift OnResetPlayerStatus applies to the ship
        // mesh.
        playerData.PlayerHint.localPosition = new Vector3(playerData.PlayerHint.localPosition.x, playerData.PlayerHint.localPosition.y +1000 , playerData.PlayerHint.localPosition.z);

        yield return new WaitForSeconds(1.5f);

        DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Respawn_Ended);

        yield return new WaitForSeconds(0.5f);
        // Zero lives ends the run with the slot reset and PLAYER_DIED_ENDED, and the coroutine
        // stops there.
        if (playerData.Lives == 0)
        {
            PlayerSettings.Instance.ResetCurrentSlot();
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_START_INPUT, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_DIED_ENDED, string.Empty));
        }
        else
        {
            playerData.Invincible = true;
            playerData.PlayerShipMesh.localPosition = Vector3.zero;
            playerMove.RespawnPosition();
            _jumpControl.OnPlaceShip();


			if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
			{
            // LeanTween.cancelAll and reset stop every tween in the scene, not only this ship's.
            LeanTween.cancelAll();
            LeanTween.reset();
            EventManager.Instance.RaiseEvent(new EventType(Globals.JUMP_TO_RESPAWN, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.RESPAWN_DIALOGUE_START, string.Empty));
			}
            yield return new WaitForSeconds(0.5f);

			if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
			{
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_RESPAWN_ENDED, string.Empty));
			}

            // Turns invincibility off 2 s after this point, about when the blinking ends.
            StartCoroutine(new Timer(2, false, OnRespanwFinished).Start());

            Texture _t = playerData.shipRender.material.mainTexture;
            // An even count of 20 toggles leaves the original texture in place at the end.
            for (int i = 0; i < 20; i++)
            {
                OnPlayerMeshBlink(_t);
                yield return new WaitForSeconds(0.1f);
            }

            playerData.currentState = PlayerData.PLAYER_STATES.NONE;
            playerData.Reset();
            playerData.PlayingState = PlayerData.PLAYING_STATES.PLAYING;
            reverseControl.OnResetReverse(shipAnimator, playerCannonsGO);
            PlayerWeaponManager.Instance.ResetWeapon();

			if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
			{
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_START_INPUT, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.SHIELD_UPDATE, string.Empty));
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_SCROLL, string.Empty));
			}

			// The regen timer is restarted here because StopAllCoroutines in Die cancelled it.
			if(playerNum ==2 || GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            if (GameSettings.Instance.difficultyMode == GameSettings.DIFFICULTY_MODES.NORMAL)
            {
                shieldRegenRoutine = StartCoroutine(new Timer(shieldReloadTime, true, OnShieldReload).Start());
            }
        }
    }

    /// <summary>
    /// Stops firing and dashing, resets the multiplier, halts scrolling and input, and lifts the
    /// ship mesh 1000 units in world y.
    /// </summary>
    private void OnResetPlayerStatus()
    {
        if (jumpWarningControl != null)
        {
            jumpWarningControl.OnReset();
        }

        playerFire.OnFireUp(shipAnimator);


        EventManager.Instance.RaiseEvent(new EventType(Globals.RESET_MULTI, string.Empty));
        EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
        EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_STOP_INPUT, string.Empty));
        playerData.PlayerShipMesh.transform.position += new Vector3(0, 1000, 0);
        playerDash.OnDashEnded();
        playerDash.OnDashReleased();
    }

    /// <summary>
    /// Switches between the cached texture and null; the null texture is what makes the ship blink.
    /// </summary>
    private void OnPlayerMeshBlink(Texture _t)
    {
        if (playerData.shipRender.material.mainTexture == _t)
        {
            playerData.shipRender.material.mainTexture = null;
               
        }
        else
        {
            playerData.shipRender.material.mainTexture = _t;
        }
    }

    /// <summary>
    /// Called by the 2 s Timer started in Respawn.
    /// </summary>
    private void OnRespanwFinished()
    {
        playerData.Invincible = false;
    }
     
}
