/*
 * Describes the serialized per-enemy config. EnemyData holds rows of common values, and
 * EnemyDataSF and EnemyDataAF add rows with extra weapon and timing fields. A row is picked by the
 * MK index that EnemyDataBase and the data classes compute from the enemy name.
 */
using System;

namespace DimensionDrive.Enemies
{
    [Serializable]
    public class EnemyData : EnemyDataGeneric
    {
        /// <summary>
        /// EnemyDataBase reads this array through the EnemyData type, so this is the array it uses
        /// even when the object is a derived class.
        /// </summary>
        public MK_Data[] data;
    }

    [Serializable]
    public class MK_Data
    {
        public string version;
        public string aka;
        public float firing_rate;
        public float energy_given;
        public float points_given;
        public float shield;
        public float explosion_size;
        public float speed;
    }

    [Serializable]
    public class EnemyDataSF : EnemyData
    {
        /// <summary>
        /// A new data array that hides the inherited one; only code that sees the object as
        /// EnemyDataSF reads it.
        /// </summary>
        public SF_Data[] data;
    }

    [Serializable]
    public class SF_Data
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
        public float weapon_rot_speed;
        public float weapon_left_angle;
        public float weapon_right_angle;
    }

    [Serializable]
    public class EnemyDataAF : EnemyData
    {
        /// <summary>
        /// A new data array that hides the inherited one; AF_MK reads it through a cast to
        /// EnemyDataAF.
        /// </summary>
        public AF_Data[] data;
    }

    [Serializable]
    public class AF_Data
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
        public int firing_angle;
    }


}
