/*
 * Defines two data classes over the shared config. AB_MK adds timing fields read from an
 * ABSerializableData entry, while BL_MK uses only the common fields that EnemyDataBase fills.
 * ABSerializableData and AB_Data describe the shape of that entry, whose rows are picked by the MK
 * tag in the enemy name.
 */
using System;

using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Enemies.EnemiesData.SerializableData;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AB_MK : EnemyDataBase
    {
        public float firing_time;
        public float rotating_time;
        public float fire_rotation;
        public float wait_before_fire;
        public float wait_after_fire;
        public int firing_angle;

        public AB_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
            // Uses the same row rule as EnemyDataBase: MK1 gives 0, MK2 gives 1, and anything else
            // gives 2.
            int index = _name.Contains("MK1") ? 0 : _name.Contains("MK2") ?1: 2 ;
            // Needs the config entry to be an ABSerializableData, or the cast throws. AB_Data has
            // no firing angle, so firing_angle keeps its default of 0.
            firing_time = ((ABSerializableData)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].firing_time;
            rotating_time = ((ABSerializableData)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].rotating_time;
            fire_rotation = ((ABSerializableData)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].fire_rotation;
            wait_before_fire = ((ABSerializableData)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].wait_before_fire;
            wait_after_fire = ((ABSerializableData)EnemyConfiguration.Instance.EnemiesData[_conf]).data[index].wait_after_fire;
        }
    }
}

namespace DimensionDrive.Enemies.EnemiesData.SerializableData
{
    [Serializable]
    public class ABSerializableData : EnemyData
    {
        /// <summary>
        /// Declares its own data array beside the inherited one. EnemyDataBase reads the inherited
        /// MK_Data array, while AB_MK reads this one through its cast.
        /// </summary>
        public AB_Data[] data;
    }

    [Serializable]
    public class AB_Data
    {
        public string version;
        public string aka;
        public float firing_rate;
        public float energy_given;
        public float points_given;
        public float shield;
        public float explosion_size;
        public float speed;
        public float firing_time;
        public float rotating_time;
        public float fire_rotation;
        public float wait_before_fire;
        public float wait_after_fire;
    }
}

/// <summary>
/// Declared outside any namespace, unlike the other data classes in this file.
/// </summary>
public class BL_MK : DimensionDrive.Enemies.EnemyDataBase
{
    public BL_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
        : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
    {
    }
}
