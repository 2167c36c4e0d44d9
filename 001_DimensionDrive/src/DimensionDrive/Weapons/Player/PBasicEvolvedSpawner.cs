/*
 * Spawns the evolved basic shot for one player: four bullets, from that player's outer-left, left,
 * right and outer-right cannons. They come from a pool whose name has the player number in place
 * of '#'.
 */
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PBasicEvolvedSpawner : PlayerWeaponSpawnControl
    {
        public const string POOL_NAME = "P#BasicEvolvedWeapon";

        public PBasicEvolvedSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent)
        {
            // playerNum is 1-based, so player 1 uses cannons[0]. Each bullet takes its cannon's
            // position and rotation and is then reparented under parent.
            Transform p1ShotTransform = cannons[playerNum - 1].leftEvolvedCannon.transform;
            _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

            p1ShotTransform = cannons[playerNum - 1].leftCannon.transform;
            _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

            p1ShotTransform = cannons[playerNum - 1].rightCannon.transform;
            _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;

            p1ShotTransform = cannons[playerNum - 1].rightEvolvedCannon.transform;
           _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent = parent;
        }

    }
}
