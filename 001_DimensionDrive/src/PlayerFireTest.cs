/*
 * Test driver that fires a player weapon repeatedly. If the scene has no PlayerWeapons object,
 * Awake loads one from Resources and sets up PlayerWeaponManager with this object as both spawners
 * and the same cannons for players 1 and 2. Fire is scheduled through Invoke and reschedules
 * itself every _fireRate seconds.
 */
using DimensionDrive.Weapons.Player;
using UnityEngine;

public class PlayerFireTest : MonoBehaviour
{
    [SerializeField]
    private PlayerWeaponManager.PlayerWeaponsTypes _weaponType;
	/// <summary>
	/// Holds the weapon type last applied, so Fire can notice when the inspector value changes.
	/// </summary>
	PlayerWeaponManager.PlayerWeaponsTypes _weapon;

    [SerializeField]
    private GameObject[] cannons;

	[SerializeField]
    private float _fireRate = 1.0f;

    [SerializeField]
    private int _playerNum = 1;
    private void Awake()
    {   
	_weapon = _weaponType;
    Invoke("Fire",_fireRate);
    
	GameObject weaponsGO = GameObject.Find("PlayerWeapons");
        if (weaponsGO == null)
        {
            weaponsGO = Instantiate(Resources.Load("PlayerWeapons")) as GameObject;
            weaponsGO.transform.name = "PlayerWeapons";
            PlayerWeaponManager.Instance.Initialize(_weapon);
            PlayerWeaponManager.Instance.LeftSpawner = gameObject;
            PlayerWeaponManager.Instance.RightSpawner = gameObject;
            PlayerWeaponManager.Instance.OnInitializeCanons(1, cannons);
            PlayerWeaponManager.Instance.OnInitializeCanons(2, cannons);
        }
    }
	
    private void Fire(){
		if(_weapon != _weaponType){
			_weapon = _weaponType;
			PlayerWeaponManager.Instance.SwitchWeapon(_weapon);
		}
		
		// Any _playerNum other than 2 fires as player 1.
		PlayerWeaponManager.Instance.Fire(_playerNum == 2 ? 2 : 1);
	
        Invoke("Fire",_fireRate);
    }
}
