/*
 * Central player weapon service, kept across scene loads. It reads per-weapon settings, builds one
 * spawner and pool per weapon type for each of two players, fires the active weapon and takes
 * bullets back when they despawn. Initialize must run before Fire, and OnInitializeCanons must
 * supply a player's cannons before that player fires. A weapon type's enum value minus one indexes
 * both the spawner arrays and weaponsConfiguration. Bullets capture ActiveWeaponMain on spawn and
 * pass it back to DespawnPlayerWeapon, which keeps each bullet tied to its own pool after a weapon
 * switch.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Weapons.Player;
using PathologicalGames;
using System;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PlayerWeaponManager : SingletonAsComponent<PlayerWeaponManager>, IInitializableObject
    {
                  
        /// <summary>
        /// Order matters: Basic is 1 and PlasmaEvolved is 10, and the value minus one indexes the
        /// ten spawners per player. None (0) has no spawner.
        /// </summary>
        public enum PlayerWeaponsTypes { None, Basic, BasicEvolved,Rebound, ReboundEvolved, Pulse, PulseEvolved, Flak, FlakEvolved, Plasma, PlasmaEvolved };

        /// <summary>
        /// The weapon both players currently fire; the config properties, Fire and the bullets'
        /// OnSpawned all read it.
        /// </summary>
        public PlayerWeaponManager.PlayerWeaponsTypes ActiveWeaponMain { get; set; }

        public static PlayerWeaponManager Instance
        {
            get { return (PlayerWeaponManager)SingletonInstance; }
            set { SingletonInstance = value; }
        }

        /// <summary>
        /// One entry per weapon type, set in the Inspector. WeaponConsumption scales consume by
        /// consume2P, and preloadAmount sizes each pool.
        /// </summary>
        [System.Serializable]
        public struct WeaponsData
        {
            public PlayerWeaponManager.PlayerWeaponsTypes weaponType;
            public float speed;
            public float damage;
            public float consume;
            public float cool_down;
            public int preloadAmount;
        }


        [System.Serializable]
        public struct WeaponsPrefabs
        {
            public GameObject _basicWeaponPrefab;
            public GameObject _basicEvolvedWeaponPrefab;
            public GameObject _reboundWeaponPrefab;
            public GameObject _reboundEvolvedWeaponPrefab;
            public GameObject _pulseWeaponPrefab;
            public GameObject _pulseEvolvedWeaponPrefab;
            public GameObject _flakWeaponPrefab;
            public GameObject _flakEvolvedWeaponPrefab;
            public GameObject _plasmaWeaponPrefab;
            public GameObject _plasmaEvolvedWeaponPrefab;
        }

 
        /// <summary>
        /// Two slots, indexed playerNum - 1 and filled by OnInitializeCanons.
        /// </summary>
        private PlayerWeaponsCannons[] cannons;
        /// <summary>
        /// Ten spawners per player, indexed by weapon type minus one and built once in Initialize.
        /// </summary>
        private PlayerWeaponSpawnControl[] P1WeaponSpawner;
        private PlayerWeaponSpawnControl[] P2WeaponSpawner;
        
        public GameObject LeftSpawner;
        public GameObject RightSpawner;

        /// <summary>
        /// Inspector value for the two-player consumption factor; consume2P holds the factor
        /// actually applied.
        /// </summary>
        [Header("% consumption when 2p ")]
        [SerializeField]
        private float _consume2P;
        private float consume2P;

        /// <summary>
        /// Must be ordered by enum value, because BuildNewPWeaponSpawner indexes it by type minus
        /// one.
        /// </summary>
        [Header("Player Weapons Configurations ")]
        [SerializeField]
        private WeaponsData[] weaponsConfiguration;

        [Header("Player Weapons Pool GO")]
        [SerializeField]
        private GameObject weaponPoolsGO;

        [Header("Player 1 Weapons Prefabs")]
        [SerializeField]
        private WeaponsPrefabs p1WeaponsPrefabs;

        [Header("Player 2 Weapons Prefabs")]
        [SerializeField]
        private WeaponsPrefabs p2WeaponsPrefabs;

        
        /// <summary>
        /// Lookup by weapon type for the config properties, built in Awake from
        /// weaponsConfiguration.
        /// </summary>
        Dictionary<PlayerWeaponManager.PlayerWeaponsTypes, WeaponsData> playerWeaponsConfig;

        /// <summary>
        /// Stops Initialize from building the spawners and pools a second time.
        /// </summary>
        private bool isPreloaded;



        // Use this for initialization
        void Awake()
        {
            // Dictionary.Add throws on a repeated weaponType, so each type may appear only once in
            // weaponsConfiguration.
            cannons = new PlayerWeaponsCannons[2];

            playerWeaponsConfig = new Dictionary<PlayerWeaponsTypes, WeaponsData>();


            for (int i = 0; i < weaponsConfiguration.Length; i++)
            {
                playerWeaponsConfig.Add(weaponsConfiguration[i].weaponType, weaponsConfiguration[i]);
            }

             // The factor is _consume2P in two-player mode and 1 otherwise, so single-player costs
             // stay unchanged.
             consume2P = GameSettings.Instance.isTwoPlayersMode() ? _consume2P : 1.0f;

            //Keep manager between scenes
            DontDestroyOnLoad(this.gameObject);

            isPreloaded = false;


        }


        /// <summary>
        /// Passing Basic here makes the first Initialize ignore GameCore's weapon choice.
        /// </summary>
        void Start()
        {
            Initialize(PlayerWeaponsTypes.Basic);

        }

        /// <summary>
        /// True only for BasicEvolved, FlakEvolved, PlasmaEvolved and PulseEvolved.
        /// </summary>
        public bool IsPowerUpLoaded()
        {
            if (ActiveWeaponMain == PlayerWeaponsTypes.BasicEvolved ||
                ActiveWeaponMain == PlayerWeaponsTypes.FlakEvolved ||
                ActiveWeaponMain == PlayerWeaponsTypes.PlasmaEvolved ||
                ActiveWeaponMain == PlayerWeaponsTypes.PulseEvolved)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sets the active weapon and registers for game resets on every call. Only the first call
        /// builds the spawners and pools.
        /// </summary>
        public  void Initialize(PlayerWeaponsTypes activeWeaponMain = PlayerWeaponsTypes.None)
        {
            // None, the default, means the weapon is taken from GameCore.
            ActiveWeaponMain = (activeWeaponMain == PlayerWeaponsTypes.None) ?
                    GameCore.Instance.ActiveWeaponMain :
                    activeWeaponMain;


            GameLogic.Instance.RegisterInitializableObject(this);

            if (!isPreloaded)
            {

                P1WeaponSpawner = new PlayerWeaponSpawnControl[10];
                P2WeaponSpawner = new PlayerWeaponSpawnControl[10];

                // Index i holds type i + 1, so i = 0 is Basic and i = 9 is PlasmaEvolved. The
                // prefab and parent are set first, because BuildSpawnPool reads both.
                for (int i = 0; i < P1WeaponSpawner.Length; i++)
                {
                    //Player 1
                    P1WeaponSpawner[i] = BuildNewPWeaponSpawner((PlayerWeaponsTypes)(i + 1));
                    P1WeaponSpawner[i].WeaponPrefab = GetWeaponPrefab((PlayerWeaponsTypes)(i + 1), p1WeaponsPrefabs);
                    P1WeaponSpawner[i].ParentGO = weaponPoolsGO;


                    //Player 2
                    P2WeaponSpawner[i] = BuildNewPWeaponSpawner((PlayerWeaponsTypes)(i + 1));
                    P2WeaponSpawner[i].WeaponPrefab = GetWeaponPrefab((PlayerWeaponsTypes)(i + 1), p2WeaponsPrefabs);
                    P2WeaponSpawner[i].ParentGO = weaponPoolsGO;

                }

                // Separate spawner instances for players 1 and 2 build differently named pools,
                // e.g. P1BasicWeapon and P2BasicWeapon.
                for (int playerNum = 1; playerNum < 3; playerNum++)
                {

                    WeaponsPrefabs playerWeaponsPrefabs = (playerNum == 1) ? p1WeaponsPrefabs : p2WeaponsPrefabs;
                    PlayerWeaponSpawnControl[] weaponSpawner = (playerNum == 1) ? P1WeaponSpawner : P2WeaponSpawner;

                    weaponSpawner[0].BuildSpawnPool(playerNum);//Basic...
                    weaponSpawner[1].BuildSpawnPool(playerNum);//Basic EV.

                    weaponSpawner[2].BuildSpawnPool(playerNum);//Rebound...
                    weaponSpawner[3].BuildSpawnPool(playerNum);//Rebound EV.

                    weaponSpawner[4].BuildSpawnPool(playerNum);//Pulse....
                    weaponSpawner[5].BuildSpawnPool(playerNum);//Pulse EV.

                    weaponSpawner[6].BuildSpawnPool(playerNum);//Flak...
                    weaponSpawner[7].BuildSpawnPool(playerNum);//Flak EV.

                    weaponSpawner[8].BuildSpawnPool(playerNum);//Plasma...
                    weaponSpawner[9].BuildSpawnPool(playerNum);//Plasma EV.

                }

                isPreloaded = true;
            }
           
        }

        //Called by the game logic in order to reset game status
        public void OnInitializeBase()
        {
            //Despaw all weapon for p1 and p2
            try
            {
                // The try wraps the whole loop, so the first failure, such as spawners not yet
                // built, is logged and the remaining pools are skipped.
                string poolName;
                for (int i = 0; i < P1WeaponSpawner.Length; i++)
                {
                    // Once the pools are built, BuildSpawnPool has already rewritten poolName and
                    // no '#' is left. Replace then changes nothing, and each spawner names its own
                    // pool, e.g. P2FlakWeapon.
                    poolName = P1WeaponSpawner[i].poolName.Replace("#", "1");
                    PoolManager.Pools[poolName].DespawnAll();

                    poolName = P2WeaponSpawner[i].poolName.Replace("#", "1");
                    PoolManager.Pools[poolName].DespawnAll(); 

                }
            }
            catch (Exception e)
            {
                Debug.Log("Error in despawning player weapons" + e);
            }
            

        }

        /// <summary>
        /// Rebound and ReboundEvolved have no case, so they get the basic prefab through default.
        /// </summary>
        GameObject GetWeaponPrefab(PlayerWeaponsTypes type, WeaponsPrefabs weaponsPrefabs)
        {
            switch (type)
            {
                case PlayerWeaponsTypes.Basic:
                    return weaponsPrefabs._basicWeaponPrefab;

                case PlayerWeaponsTypes.BasicEvolved:
                    return weaponsPrefabs._basicEvolvedWeaponPrefab;

                case PlayerWeaponsTypes.Flak:
                    return weaponsPrefabs._flakWeaponPrefab;

                case PlayerWeaponsTypes.FlakEvolved:
                    return weaponsPrefabs._flakEvolvedWeaponPrefab;

                case PlayerWeaponsTypes.Pulse:
                    return weaponsPrefabs._pulseWeaponPrefab;

                case PlayerWeaponsTypes.PulseEvolved:
                    return weaponsPrefabs._pulseEvolvedWeaponPrefab;

                case PlayerWeaponsTypes.Plasma:
                    return weaponsPrefabs._plasmaWeaponPrefab;

                case PlayerWeaponsTypes.PlasmaEvolved:
                    return weaponsPrefabs._plasmaEvolvedWeaponPrefab;

                default:
                    return weaponsPrefabs._basicWeaponPrefab;

            }

        }

        /// <summary>
        /// Rebound and ReboundEvolved fall to default and get a PBasicSpawner, though each keeps
        /// its own preloadAmount.
        /// </summary>
        public PlayerWeaponSpawnControl BuildNewPWeaponSpawner(PlayerWeaponsTypes type)
        {

            // Flak (7) reads entry 6; None (0) would give index -1.
            int preloadAmount =weaponsConfiguration[(int)type-1].preloadAmount;
            
            switch (type)
            {
                case PlayerWeaponsTypes.Basic:
                    return new PBasicSpawner( preloadAmount );

                case PlayerWeaponsTypes.BasicEvolved:
                    return new PBasicEvolvedSpawner(preloadAmount);

                case PlayerWeaponsTypes.Flak:
                    return new PFlakSpawner(preloadAmount);

                case PlayerWeaponsTypes.FlakEvolved:
                    return new PFlakEvolvedSpawner(preloadAmount);

                case PlayerWeaponsTypes.Pulse:
                    return new PPulseSpawner(preloadAmount);

                case PlayerWeaponsTypes.PulseEvolved:
                    return new PPulseEvolvedSpawner(preloadAmount);

                case PlayerWeaponsTypes.Plasma:
                    return new PPlasmaSpawner(preloadAmount);

                case PlayerWeaponsTypes.PlasmaEvolved:
                    return new PPlasmaEvolvedSpawner(preloadAmount);


                default:
                    return new PBasicSpawner(preloadAmount);
            }             
        }


        /// <summary>
        /// playerCannons must hold at least seven objects in this fixed order: outer left, left,
        /// right, outer right, pulse top, pulse right, pulse left. Each call replaces that player's
        /// whole set.
        /// </summary>
        public void OnInitializeCanons(int playerNum, GameObject[] playerCannons)
        {
            cannons[playerNum - 1] = new PlayerWeaponsCannons();

            cannons[playerNum - 1].leftEvolvedCannon = playerCannons[0];
            cannons[playerNum - 1].leftCannon = playerCannons[1];
            cannons[playerNum - 1].rightCannon = playerCannons[2];
            cannons[playerNum - 1].rightEvolvedCannon = playerCannons[3];
            cannons[playerNum - 1].pulseTop = playerCannons[4];
            cannons[playerNum - 1].pulseRight = playerCannons[5];
            cannons[playerNum - 1].pulseLeft = playerCannons[6];
        }

        #region Player Weapon Config

        /// <summary>
        /// Each property looks up ActiveWeaponMain; a type missing from weaponsConfiguration throws
        /// KeyNotFoundException.
        /// </summary>
        public float FireCoolDown { get { return playerWeaponsConfig[ActiveWeaponMain].cool_down; }}

        public float WeaponSpeed { get { return playerWeaponsConfig[ActiveWeaponMain].speed; } }

        /// <summary>
        /// E.g. consume 10 with _consume2P 0.5 gives 5 in two-player mode and stays 10 in
        /// single-player.
        /// </summary>
        public float WeaponConsumption { get { return playerWeaponsConfig[ActiveWeaponMain].consume * consume2P; } }

        public float WeaponDamage { get { return playerWeaponsConfig[ActiveWeaponMain].damage; } }


        #endregion




        /// <summary>
        /// Raises an event, spawns the active weapon for one player, then plays its sound. Any
        /// playerNum other than 1 uses player 2's spawners.
        /// </summary>
        public void Fire(int playerNum)
        {
            
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ACH_MILLION, String.Empty));


            // ActiveWeaponMain - 1 selects the spawner, e.g. Pulse (5) uses index 4.
            PlayerWeaponSpawnControl weaponSpawner = playerNum == 1 ?
                    P1WeaponSpawner[(int)ActiveWeaponMain - 1] :
                    P2WeaponSpawner[(int)ActiveWeaponMain - 1]; 


                Transform weaponSpawnedPosition = (cannons[playerNum - 1].leftCannon.transform.position.x < 1000.0f) ?
                LeftSpawner.transform :
                RightSpawner.transform;

         
                // Every bullet is parented under LeftSpawner, whichever player fires.
                weaponSpawner.SpawnBullet(cannons, playerNum, LeftSpawner.transform);
   

            PlayFireSFX();

        }

        /// <summary>
        /// weaponType is the type the bullet captured when spawned, not the current
        /// ActiveWeaponMain, so a bullet still in flight after a switch returns to the right pool.
        /// </summary>
        public void DespawnPlayerWeapon(Transform weaponToDespawn, int playerNum, PlayerWeaponsTypes weaponType)
        {
            if (playerNum == 1)
            {  
                P1WeaponSpawner[(int)weaponType - 1]
                    .DespawnBullet(weaponToDespawn);

            }

            else
            {
                P2WeaponSpawner[(int)weaponType - 1]
                    .DespawnBullet(weaponToDespawn);
            }
         
        }

        /// <summary>
        /// Basic is tested apart from the else-if chain; Rebound, ReboundEvolved and None play no
        /// sound.
        /// </summary>
        private void PlayFireSFX()
        {
            if (ActiveWeaponMain == PlayerWeaponsTypes.Basic)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Basic);
            }

            if (ActiveWeaponMain == PlayerWeaponsTypes.BasicEvolved)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Evolved);

            }

            else if (ActiveWeaponMain == PlayerWeaponsTypes.Flak)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Shotgun);
            }

            else if (ActiveWeaponMain == PlayerWeaponsTypes.FlakEvolved)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Shotgun_Evolved);
            }

            else if (ActiveWeaponMain == PlayerWeaponsTypes.Plasma)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Plasma);
            }
            else if (ActiveWeaponMain == PlayerWeaponsTypes.PlasmaEvolved)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Plasma_Evolved);
            }

            else if (ActiveWeaponMain == PlayerWeaponsTypes.Pulse)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Pulse);
            }

            else if (ActiveWeaponMain == PlayerWeaponsTypes.PulseEvolved)
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_Pulse_Evolved);
            }


        }


        /// <summary>
        /// Takes effect on the next Fire and on bullets spawned after it; bullets already in flight
        /// keep their captured type.
        /// </summary>
        public void SwitchWeapon(PlayerWeaponsTypes _activeWeaponMain)
        {
            ActiveWeaponMain = _activeWeaponMain;
        }

        //Lo el jugador muere pierde lo power up
        public void ResetWeapon()
        {
            // Each evolved type drops back to its base type; base types and None stay as they are.
            if (ActiveWeaponMain == PlayerWeaponsTypes.BasicEvolved)
                    ActiveWeaponMain= PlayerWeaponsTypes.Basic;
            else if (ActiveWeaponMain == PlayerWeaponsTypes.FlakEvolved)
                    ActiveWeaponMain = PlayerWeaponsTypes.Flak;
            else if (ActiveWeaponMain == PlayerWeaponsTypes.PlasmaEvolved)
                    ActiveWeaponMain = PlayerWeaponsTypes.Plasma;
            else if (ActiveWeaponMain == PlayerWeaponsTypes.PulseEvolved)
                    ActiveWeaponMain = PlayerWeaponsTypes.Pulse;
            else if (ActiveWeaponMain == PlayerWeaponsTypes.ReboundEvolved)
                 ActiveWeaponMain = PlayerWeaponsTypes.Rebound;

        }

        /// <summary>
        /// Each base type moves to its evolved form; evolved types and None pass through the switch
        /// unchanged.
        /// </summary>
        public void EvolveCurrentWeapon()
        {
            switch (ActiveWeaponMain)
            {
                case PlayerWeaponsTypes.Basic:
                    ActiveWeaponMain = PlayerWeaponsTypes.BasicEvolved;
                    break;              
                case  PlayerWeaponsTypes.Rebound:
                    ActiveWeaponMain = PlayerWeaponsTypes.ReboundEvolved;
                    break;              
                 case PlayerWeaponsTypes.Pulse:
                    ActiveWeaponMain = PlayerWeaponsTypes.PulseEvolved;
                    break;              
                case PlayerWeaponsTypes.Flak:
                    ActiveWeaponMain = PlayerWeaponsTypes.FlakEvolved;
                    break;            
                case PlayerWeaponsTypes.Plasma:
                    ActiveWeaponMain = PlayerWeaponsTypes.PlasmaEvolved;
                    break;
            }
        }


    }
}
