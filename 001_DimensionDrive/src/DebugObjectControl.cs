/*
 * Lets the inspector drive player debug state in editor, show or debug builds, and removes the
 * object in any other build. Start applies any non-default shield, good-mode and console values
 * once. Update then compares each field with the live game state every frame and pushes the
 * field's value whenever they differ, so the inspector value wins over changes made elsewhere.
 * oldShield holds the last applied level, so a shield change is applied and announced only once.
 */
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Weapons.Player;

public class DebugObjectControl:TAGameObject
{ 
    /// <summary>
    /// Five inspector steps that OnChangeShield maps to player1.shield values 0 through 4.
    /// </summary>
    public enum SHIELD
    {
        S_0,
        S_25,
        S_50,
        S_75,
        S_100
      }

    public SHIELD                       shieldLevel;
    public bool                         goodMode;
    public bool                         showConsole;
    public PlayerWeaponManager.PlayerWeaponsTypes	currentWeapon;
    private SHIELD                      oldShield;

    void Start()
    {
        if ( !GameSettings.Instance.IsShowBuild() && !GameSettings.Instance.IsDebugBuild() && !Application.isEditor)
        {
            // Destroy takes effect at the end of the frame; disabling keeps Update from running
            // before then.
            Destroy(gameObject);
            enabled = false;
            return;
        }

        // Seeds the change detector so the first Update does not see the starting level as a
        // change; Start applies it without raising SHIELD_UPDATE.
        oldShield = shieldLevel;
        
        Transform _t = transform;
        // Subtracts 10 degrees from the yaw and zeroes pitch and roll.
        _t.eulerAngles = new Vector3(0f,_t.eulerAngles.y - 10f,0); 
        Quaternion _nPos = Quaternion.Euler(0.0f, 10f, 0.0f);
        
        if (shieldLevel != SHIELD.S_0)
        {
            OnChangeShield();
        }
        
        if (goodMode)
        {
            OnChangeMode(goodMode);
        }
        
        if (showConsole)
        {
            OnChangeDebugHud(showConsole);
        }
           
    }

    void Update()
    {
        // Example: choosing S_75 makes this true once, so player1.shield becomes 3 and
        // SHIELD_UPDATE is raised. oldShield is then set to S_75 after these checks, so later
        // frames skip this block.
        if(oldShield != shieldLevel) {
            OnChangeShield();
            EventManager.Instance.RaiseEvent(new EventType(Globals.SHIELD_UPDATE, string.Empty));
        }
        
        if (goodMode != GameCore.Instance.player1.IsGoodModeEnabled)
        {
            OnChangeMode(goodMode);
        }
        
        if (showConsole != GameCore.Instance.DebugHUD.activeSelf)
        {
            OnChangeDebugHud(showConsole);
        }
        
        oldShield = shieldLevel;
        
        // Requested every frame, so a weapon switched by other means is requested back to
        // currentWeapon on the next frame.
        PlayerWeaponManager.Instance.SwitchWeapon(currentWeapon);
    }
    
    private void OnChangeDebugHud(bool _hud)
    {
        GameCore.Instance.DebugHUD.SetActive(_hud);
		Debug.Log("Debug Console: " + (GameCore.Instance.DebugHUD.activeSelf ? "Enabled" : " Disabled" ));
    }

    private void OnChangeMode(bool _goodMode) {
        GameCore.Instance.player1.IsGoodModeEnabled = _goodMode;
        Debug.Log("OnGodMode -- " + GameCore.Instance.player1.IsGoodModeEnabled);
    }
    
    private void OnChangeShield() 
    {
        switch(shieldLevel)
        {
        case SHIELD.S_0:
            GameCore.Instance.player1.shield = 0;
            break;
        case SHIELD.S_25:
            GameCore.Instance.player1.shield = 1;
            break;
        case SHIELD.S_50:
            GameCore.Instance.player1.shield = 2;
            break;
        case SHIELD.S_75:
            GameCore.Instance.player1.shield = 3;
            break;
        case SHIELD.S_100:
            GameCore.Instance.player1.shield = 4;
            break;
        }       
    }
}
