/*
 * Base for enemy weapons that fire and despawn shots through EnemyWeaponsManager under a stored
 * WeaponType.
 */
using ObdaRex;
using UnityEngine;

namespace EnemyWeapons
{
    public abstract class FireWeapon
    {
        protected enum FIRING_STATUS
        {
            FIRE,
            COOLING_DOWN
        };

        /// <summary>
        /// Starts at FIRE, the first enum value. Only Reset sets it here, and nothing in this class
        /// reads it.
        /// </summary>
        protected FIRING_STATUS status;
        public EnemyWeaponsManager.EnemyWeapons WeaponType { get; set; }

        protected FireWeapon(EnemyWeaponsManager.EnemyWeapons _weaponType)
        {
            WeaponType = _weaponType;
        }

        public void Reset()
        {
            status = FIRING_STATUS.FIRE;
        }

        /// <summary>
        /// Passes no angle and returns the spawned shot, so the caller can later hand it to
        /// DeSpawn.
        /// </summary>
        public Transform Fire(Transform gunTransform)
        {
            return EnemyWeaponsManager.Instance.Fire(gunTransform, WeaponType);
        }

        public void DeSpawn(Transform _gunToDespawn, EnemyWeaponsManager.EnemyWeapons _weaponType)
        {
            EnemyWeaponsManager.Instance.DespawnEnemyWeapon(_gunToDespawn, _weaponType);
        }

        /// <summary>
        /// Uses the stored WeaponType, while the overload above lets a caller despawn a shot of
        /// another type.
        /// </summary>
        public void DeSpawn(Transform _gunToDespawn)
        {
            DeSpawn(_gunToDespawn, WeaponType);
        }
    }
}
