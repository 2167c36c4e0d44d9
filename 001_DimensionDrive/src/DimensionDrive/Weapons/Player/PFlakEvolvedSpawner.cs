/*
 * Spawns the evolved flak shot: fifteen bullets from the player's top pulse cannon, where plain
 * flak spawns ten, each parented under the given transform.
 */
using DimensionDrive.Weapons;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PFlakEvolvedSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#FlakEvolvedWeapon";
        const int BULLETS_NUM = 15;
        public PFlakEvolvedSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            Transform p1ShotTransform;

            for (int i = 0; i < BULLETS_NUM; i++)
            {
                // Every iteration uses the same position and rotation, so this differs from plain
                // flak only in BULLETS_NUM.
                p1ShotTransform = cannons[playerNum-1].pulseTop.transform;
               _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }
        }


    }
}
