/*
 * Spawns the flak shot: BULLETS_NUM (ten) bullets, all at the position and rotation of the
 * player's top pulse cannon and parented under the given transform. The pool name gets the player
 * number in place of '#' when the pool is built.
 */
using DimensionDrive.Weapons;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PFlakSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#FlakWeapon";
        const int BULLETS_NUM = 10;
        public PFlakSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            Transform p1ShotTransform;

            for (int i = 0; i < BULLETS_NUM; i++)
            {
                p1ShotTransform = cannons[playerNum - 1].pulseTop.transform;
                _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }
        }


    }
}
