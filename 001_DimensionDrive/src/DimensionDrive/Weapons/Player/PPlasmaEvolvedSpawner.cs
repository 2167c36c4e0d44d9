/*
 * Spawns the evolved plasma shot for one player: fifteen bullets from the top pulse cannon, then
 * two from each side cannon, 19 in all against 13 for plain plasma. Every bullet comes from the
 * same per-player pool and is parented under the given transform.
 */
using DimensionDrive.Weapons;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PPlasmaEvolvedSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#PlasmaEvolvedWeapon";

        const int BULLETS_NUM = 15;

        public PPlasmaEvolvedSpawner(int amount)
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
                _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }

            // Each pass spawns one left and one right bullet, so two passes add four side bullets
            // at two identical poses.
            for (int i = 0; i < 2; i++)
            {
                p1ShotTransform = cannons[playerNum - 1].leftCannon.transform;
                _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

                p1ShotTransform = cannons[playerNum - 1].rightCannon.transform;
                _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }

        }

    }
}
