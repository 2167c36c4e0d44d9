/*
 * Spawns the evolved pulse shot and alternates its size between calls. Every call fires one bullet
 * from the top pulse cannon, and every second call also fires two side bullets narrowed to 70% of
 * their width and length. The toggle lives in the spawner instance, and the manager builds a
 * separate spawner for each player, so each player alternates independently.
 */
using DimensionDrive.Weapons;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{
    public class PPulseEvolvedSpawner : PlayerWeaponSpawnControl
    {
        private const string POOL_NAME = "P#PulseEvolvedWeapon";
        bool isLateralReady;
        const float SAMLL_SCALE = 0.7f;

        public PPulseEvolvedSpawner(int amount)
        {
            preloadAmount = amount;
            poolName = POOL_NAME;
            isLateralReady = false;
        }

        public override void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum,Transform parent)
        {          
            Transform p1ShotTransform = cannons[playerNum - 1].pulseTop.transform;
            Transform weapon = _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation).parent= parent;
            if (isLateralReady)
            {
                p1ShotTransform = cannons[playerNum - 1].pulseLeft.transform;
                weapon = _weaponSpawnPool.Spawn(_weaponTransform, p1ShotTransform.position, p1ShotTransform.rotation);
                weapon.parent = parent;
                // Only x and z are scaled; e.g. a bullet of scale (1, 1, 2) becomes (0.7, 1, 1.4).
                weapon.localScale = new Vector3(weapon.localScale.x * SAMLL_SCALE, weapon.localScale.y, weapon.localScale.z * SAMLL_SCALE);

                p1ShotTransform = cannons[playerNum - 1].pulseRight.transform;
                weapon = _weaponSpawnPool.Spawn(_weaponTransform,p1ShotTransform.position, p1ShotTransform.rotation);
                weapon.parent = parent;
                weapon.localScale = new Vector3(weapon.localScale.x * SAMLL_SCALE, weapon.localScale.y, weapon.localScale.z * SAMLL_SCALE);

            }
            isLateralReady = !isLateralReady;
        }

    }
}
