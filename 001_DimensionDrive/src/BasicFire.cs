/*
 * Fires an enemy's weapon type through EnemyWeaponsManager and gates repeat shots with a FIRE or
 * COOLING_DOWN flag. Each FireSimple overload returns at once unless status is FIRE, fires every
 * gun it is given, and then sets COOLING_DOWN. Overloads that take a rate or enemy data also run a
 * Timer coroutine, whose callback CooledDown sets FIRE again. FireLaser ignores the flag and
 * returns the spawned shot. Reset puts the flag back to FIRE by hand.
 */
using UnityEngine;
using System.Collections.Generic;

using ObdaRex;
using DimensionDrive.Core;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Enemies;

public class BasicFire
{
    public enum FIRING_STATUS
    {
        FIRE,
        /// <summary>
        /// READY is an alias of FIRE with the same value, 0, so a status of READY passes every FIRE
        /// check.
        /// </summary>
        READY = FIRE,
        COOLING_DOWN
    };

    public FIRING_STATUS status { get; set; }
    public EnemyWeaponsManager.EnemyWeapons WeaponType { get; set; }
    /// <summary>
    /// Built on the first cool-down and reused for every later one.
    /// </summary>
    protected Timer timer;

    public BasicFire(EnemyWeaponsManager.EnemyWeapons _weaponType = EnemyWeaponsManager.EnemyWeapons.SimpleBullet0)
    {
        status = FIRING_STATUS.FIRE;
        WeaponType = _weaponType;
    }

    public void Aim(GameObject _canon, bool _isLeft)
    {
        _canon.transform.LookAt(EnemyManager.Instance.GetClosestPlayerAim(_canon));
    }

    public void Reset()
    {
        status = FIRING_STATUS.FIRE;
    }

    protected void CooledDown()
    {
        status = FIRING_STATUS.FIRE;
    }

    protected void StartCoolingDown(Enemy _enemyData)
    {
        StartCoolingDown(_enemyData.FiringRate);
    }

    protected void StartCoolingDown(float _firingRate)
    {
        // Once a timer exists, it is restarted as it is, so the length set on the first call stays
        // and a later _firingRate is not passed on.
        if (timer != null)
        {
            LevelLoader.MakeCoroutine(timer.Start());
            return;
        }
        float _coolDownTime = 0;
        _coolDownTime = _firingRate;
        // CooledDown is handed to the timer as its callback, and it is what returns status to
        // FIRE.
        timer = new Timer(_coolDownTime, false, CooledDown);
        // BasicFire is not a MonoBehaviour and cannot start a coroutine itself, so it starts one
        // through LevelLoader.
        LevelLoader.MakeCoroutine(timer.Start());
    }

    public void FireSimple(GameObject[] _gunsList, Enemy _enemyData, int _layer)
    {
        // A call made during cool-down is dropped, not queued.
        if (status != FIRING_STATUS.FIRE)
            return;

        for (int i = 0; i < _gunsList.Length; i++)
        {
            Fire(_gunsList[i].transform, _enemyData);
        }
        // The flag changes only after the loop, so every gun in the array fires in the same call.
        status = FIRING_STATUS.COOLING_DOWN;

        StartCoolingDown(_enemyData);
    }

    public void FireSimple(List<GameObject> _gunsList, float _firingRate, int _firing_angle = 0)
    {
        if (status != FIRING_STATUS.FIRE)
            return;

        // Only LaserThin0 plays the fire sound, and other weapon types fire silently here.
        if (WeaponType == EnemyWeaponsManager.EnemyWeapons.LaserThin0)
            DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Basic);

        foreach (GameObject gun in _gunsList)
        {
            Fire(gun.transform, _firing_angle);
        }
        status = FIRING_STATUS.COOLING_DOWN;

        StartCoolingDown(_firingRate);
    }

    /// <summary>
    /// Ignores status and starts no cool-down. The returned Transform is the spawned shot, which
    /// TL_MK_Control keeps so that it can despawn the shot later.
    /// </summary>
    public Transform FireLaser(GameObject _gunGO)
    {
        if (WeaponType == EnemyWeaponsManager.EnemyWeapons.LaserThin0)
            DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Basic);

        return Fire(_gunGO.transform);
    }

    public void FireSimple(List<GameObject> _gunsList, Enemy _enemyData)
    {
        if (status != FIRING_STATUS.FIRE)
            return;

        foreach (GameObject gun in _gunsList)
        {
            Fire(gun.transform, _enemyData);
        }
        status = FIRING_STATUS.COOLING_DOWN;

        StartCoolingDown(_enemyData);
    }

    public void FireSimple(Transform _gunTransform, Enemy _enemyData)
    {
        if (status != FIRING_STATUS.FIRE)
            return;

        Fire(_gunTransform, _enemyData);
        status = FIRING_STATUS.COOLING_DOWN;

        StartCoolingDown(_enemyData);
    }

    /// <summary>
    /// No cool-down is started here, so status stays COOLING_DOWN until Reset runs or a timer
    /// started by another overload ends.
    /// </summary>
    public void FireSimple(List<GameObject> _gunsList)
    {
        if (status != FIRING_STATUS.FIRE)
            return;

        foreach (GameObject gun in _gunsList)
        {
            Fire(gun.transform);
        }
        status = FIRING_STATUS.COOLING_DOWN;
    }

    public void FireSimple(Transform _gunTransform)
    {
        if (status != FIRING_STATUS.FIRE)
            return;

        Fire(_gunTransform);
        status = FIRING_STATUS.COOLING_DOWN;
    }

    /// <summary>
    /// _enemyData is not used, and the shot goes out with a firing angle of 0.
    /// </summary>
    protected Transform Fire(Transform _gunTransform, Enemy _enemyData)
    {
        return Fire(_gunTransform);
    }

    protected Transform Fire(Transform _gunTransform, int _firing_angle = 0)
    {
        return EnemyWeaponsManager.Instance.Fire(_gunTransform, WeaponType, _firing_angle);
    }

    /// <summary>
    /// Passes this instance's WeaponType to the manager along with the shot.
    /// </summary>
    protected void DeSpawn(Transform _gunToDespawn)
    {
        EnemyWeaponsManager.Instance.DespawnEnemyWeapon(_gunToDespawn, WeaponType);
    }
}
