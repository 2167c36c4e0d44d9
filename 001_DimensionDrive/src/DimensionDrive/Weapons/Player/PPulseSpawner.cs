/*
 * Spawns the pulse shot: a single bullet at the player's top pulse cannon, parented under the
 * given transform and taken from that player's own pool; playerNum is 1-based.
 */
using DimensionDrive.Weapons;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PPulseSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#PulseWeapon";

        public PPulseSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            Transform p1ShotTransform = cannons[playerNum - 1].pulseTop.transform;
            _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
        }

    }
}
