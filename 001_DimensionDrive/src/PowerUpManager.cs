using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using EventType = ObdaRex.EventType;

/// <summary>
/// Answers the level's power-up pickups: a weapon pickup evolves the current weapon (a death takes
/// it back through PlayerWeaponManager.ResetWeapon), and each pickup plays its sound. Shield and
/// data-cube pickups are applied by PlayerControl and DDScoreManager, which listen to the same
/// events.
/// </summary>
public class PowerUpManager
{
    private static PowerUpManager instance;

    public static PowerUpManager Instance
    {
        get
        {
            if (instance == null)
                instance = new PowerUpManager();
            return instance;
        }
    }

    /// <summary>
    /// Called as each level loads; the event manager keeps a listener only once.
    /// </summary>
    public void InitializeLevel()
    {
        EventManager.Instance.AddEventListener(Globals.PU_ADD_WEAPON, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PU_ADD_SHIELD, OnEvent);
        EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE, OnEvent);
    }

    private void OnEvent(EventType _evt)
    {
        if (_evt.type == Globals.PU_ADD_WEAPON)
        {
            PlayerWeaponManager.Instance.EvolveCurrentWeapon();
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_PowerUp_Weapon);
        }
        else if (_evt.type == Globals.PU_ADD_SHIELD)
        {
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_PowerUp_Shield);
        }
        else if (_evt.type == Globals.PU_DATA_CUBE)
        {
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_PowerUp_DataCube);
        }
    }
}
