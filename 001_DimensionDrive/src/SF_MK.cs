/*
 * Holds the data for SF enemies. It picks a per-variant entry from the EnemyDataSF configuration
 * and copies its firing time, rotation speed and angles. SF_MK_Control fills in positions later.
 */
using UnityEngine;
using DimensionDrive.Enemies;

public class SF_MK : EnemyDataBase {

    public Vector2[] positions { get; set; }

    public float timeFiring;
    public float weaponRotSpeed;

    public float rigthAngle;
    public float leftAngle;

    public SF_MK(string _name, EnemyConfiguration.CONF_TYPE _conf) : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf) {

        // "SF_MK2" selects entry 1; any name containing neither MK1 nor MK2 selects 2.
        int mkType = _name.Contains("MK1") ? 0 : _name.Contains("MK2") ? 1 : 2;

        timeFiring = ((EnemyDataSF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[mkType].firing_time;
        weaponRotSpeed = ((EnemyDataSF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[mkType].weapon_rot_speed;

        rigthAngle = ((EnemyDataSF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[mkType].weapon_left_angle;
        leftAngle = ((EnemyDataSF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[mkType].weapon_right_angle;

    }

}
