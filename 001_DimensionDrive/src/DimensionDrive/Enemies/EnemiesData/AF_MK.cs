/*
 * Builds the AF enemy's values. The base constructor fills the common fields, and then the AF-only
 * timing and angle fields are read from the same row of the EnemyDataAF config entry. The row is 0
 * for names containing MK1, 1 for MK2, and 2 otherwise, so a name with MK2 reads data[1].
 */
using System;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AF_MK : EnemyDataBase
    {
        public float firing_time;
        public float rotating_time;
        public float fire_rotation;
        public float wait_before_fire;
        public float wait_after_fire;
        public int firing_angle;

        public AF_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
            int index = _name.Contains("MK1") ? 0 : _name.Contains("MK2") ? 1 : 2;
            // The cast throws InvalidCastException unless the config entry for _conf is an
            // EnemyDataAF.
            firing_time = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].firing_time;
            rotating_time = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].rotating_time;
            fire_rotation = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].fire_rotation;
            wait_before_fire = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].wait_before_fire;
            wait_after_fire = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].wait_after_fire;
            firing_angle = ((EnemyDataAF)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].firing_angle;
        }
    }
}
