/*
 * Spawns the basic shot for one player: two bullets, from that player's left and right cannons,
 * parented under the given transform. They come from the pool named from POOL_NAME, with '#'
 * replaced by the player number.
 */
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PBasicSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#BasicWeapon";

        public PBasicSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            Transform p1ShotTransform = cannons[playerNum - 1].leftCannon.transform;
            _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

            p1ShotTransform = cannons[playerNum - 1].rightCannon.transform;
            _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

        }

    }
}
