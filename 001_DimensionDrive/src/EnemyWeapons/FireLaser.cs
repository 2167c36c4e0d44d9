/*
 * A FireWeapon that defaults to LaserThin0 and adds no behavior of its own; firing and despawning
 * come from FireWeapon.
 */
using UnityEngine;
using DimensionDrive.Core;
using DimensionDrive.Audio.Enums;

using DimensionDrive.Audio;

namespace EnemyWeapons
{
    public class FireLaser : FireWeapon
    {
        public FireLaser(EnemyWeaponsManager.EnemyWeapons _weaponType = EnemyWeaponsManager.EnemyWeapons.LaserThin0) 
        : base(_weaponType)
        {
        }

    }
}
