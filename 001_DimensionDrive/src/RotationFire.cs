/*
 * Fires an enemy's guns while turning them, at most once per cooldown tracked by BasicFire's
 * status. RotateAndFire spins each gun about a given axis. RotateFromTo sweeps each gun's yaw
 * between two angles and keeps the sweep direction in the rotation field between shots.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotationFire : BasicFire
{
    private const float BASE_ROT_SPEED = 10f;
    private const int SAFE_SPACE = 45;
    /// <summary>
    /// This is the sweep direction and must be 1 or -1, because 0 never matches either flip test
    /// and the gun then never turns.
    /// </summary>
    private int rotation;

    public RotationFire(int _rotation, EnemyWeaponsManager.EnemyWeapons _weaponType = EnemyWeaponsManager.EnemyWeapons.SimpleBullet0)
        :base(_weaponType)
    {
        rotation = _rotation;
    }

    public void RotateAndFire(List<GameObject> _gunsList, float _firingRate, float _rotationSpeed, Vector3 _rotation)
    {
        if (status == FIRING_STATUS.READY)
        {
            foreach (GameObject gun in _gunsList)
            {
                // The turn happens once per shot, not once per frame: speed 2 about (0, 1, 0) with
                // a 0.02 s delta turns 0.4 degrees.
                gun.transform.Rotate(_rotation * (_rotationSpeed * BASE_ROT_SPEED) * Time.deltaTime);
                Fire(gun.transform);
            }
            status = FIRING_STATUS.COOLING_DOWN;
            StartCoolingDown(_firingRate);
        }
    }

    public void RotateFromTo(List<GameObject> _gunsList,float _firingRate, float _rotationSpeed, float _eulerAngleFrom, float _eulerAngleTo)
    {
        if (status == FIRING_STATUS.READY)
        {
            foreach (GameObject gun in _gunsList)
            {
                // The returned direction feeds the next gun, so a flip caused by one gun applies
                // to the guns after it.
                rotation = RotateFromTo(gun, _rotationSpeed, _eulerAngleFrom, _eulerAngleTo, Time.deltaTime, rotation);
            }
            status = FIRING_STATUS.COOLING_DOWN;
            StartCoolingDown(_firingRate);
        }
    }


    private int RotateFromTo(GameObject _gun, float _rotationSpeed, float _eulerAngleFrom, float _eulerAngleTo, float _dt, int _rot)
    {
        int rot = _rot;

        // Direction reverses when the yaw is within 1 degree of a limit. Sweeping from 0 to 90, a
        // yaw of 89.5 while turning +1 flips to -1. Each shot turns a fixed 10 degrees.
        if (_gun.transform.eulerAngles.y > _eulerAngleTo - 1 && _gun.transform.eulerAngles.y < _eulerAngleTo + 1 && rot == 1)
        {
            rot = -1;
        }
        else if (_gun.transform.eulerAngles.y > _eulerAngleFrom - 1 && _gun.transform.eulerAngles.y < _eulerAngleFrom + 1 && rot == -1)
        {
            rot = 1;
        }

        _gun.transform.Rotate(Vector3.up, 10 * rot, Space.Self);
        Fire(_gun.transform);
        return rot;
    }
}
