/*
 * Spawns the plasma shot for one player from a single per-player pool: nine bullets at the top
 * pulse cannon and four from the side cannons, all parented under the given transform.
 */
using DimensionDrive.Weapons;
using PathologicalGames;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PPlasmaSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#PlasmaWeapon";

        const int BULLETS_NUM = 9;

        public PPlasmaSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }
        

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            Transform p1ShotTransform;

            // All nine bullets share one position and rotation; nothing in this loop varies
            // between them.
            for (int i = 0; i < BULLETS_NUM; i++)
            {
                p1ShotTransform = cannons[playerNum-1].pulseTop.transform;
                _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }
           
            // Two passes over the left and right cannons add 2 × 2 = 4 bullets, for 13 per shot.
            for (int i = 0; i < 2; i++)
            {
                p1ShotTransform = cannons[playerNum - 1].leftCannon.transform;
                _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

                p1ShotTransform = cannons[playerNum - 1].rightCannon.transform;
                _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
            }
           
        }

    }
}
