/*
 * Clears a laser by despawning every child transform of each gun, guarded by isFired so a repeated
 * stop does nothing. It can also sweep a cannon's yaw between two limits stored in a RotationInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotationLaser : BasicFire
{
    bool isFired;

    public RotationLaser(EnemyWeaponsManager.EnemyWeapons _weaponType = EnemyWeaponsManager.EnemyWeapons.SimpleBullet0)
        : base(_weaponType)
    {
        isFired = false;
    }

    private int RotateCanon(RotationInfo _canonInfo,float _weaponRotSpeed)
    {
        int rot = _canonInfo.rotation;

        // While turning positive, a yaw inside (angles.x, angles.x + 15) flips the direction to
        // -1; while turning negative, a yaw inside (angles.y - 15, angles.y) flips it to 1. With
        // angles (90, 30), a yaw of 95 reverses downward and a yaw of 40 reverses upward. The
        // caller must store the result back in rotation.
        if ( _canonInfo.gun.transform.eulerAngles.y > _canonInfo.angles.x && _canonInfo.gun.transform.eulerAngles.y < _canonInfo.angles.x + 15 && rot == 1 )
        {
            rot = -1;
        }

        else if ( _canonInfo.gun.transform.eulerAngles.y < _canonInfo.angles.y && _canonInfo.gun.transform.eulerAngles.y > _canonInfo.angles.y - 15 && rot == -1 )
        {
            rot = 1;
        }

        // Here the speed is in degrees per second, scaled by the frame delta.
        _canonInfo.gun.transform.Rotate(Vector3.up, Time.deltaTime * _weaponRotSpeed * rot, Space.Self);
        return rot;
    }

    public class RotationInfo
    {
        public GameObject gun;
        public int rotation;
        public Vector2 angles;
    }

    public void StopFire(List<GameObject> _gunsList)
    {
        if (isFired)
        {
            foreach (GameObject gun in _gunsList)
            {
                DeSpawnChildbullets(gun);
            }
            isFired = false;
        }
    }

    public void StopFire(GameObject _gun)
    {
        if (isFired)
        {
            DeSpawnChildbullets(_gun);
            isFired = false;
        }
    }
    public void StopFire(List<RotationInfo> _canonsInfo)
    {
        if (isFired)
        {
            foreach (RotationInfo canonInfo in _canonsInfo)
            {
                DeSpawnChildbullets(canonInfo.gun);
            }
            isFired = false;
        }
    }

    private void DeSpawnChildbullets(GameObject _gun)
    {
        foreach (Transform gunChild in _gun.transform)
        {
            DeSpawn(gunChild);
        }
    }
}
