/*
 * Holds an enemy's common values, filled entirely by EnemyDataBase from the config entry for _conf
 * and the MK tag in _name.
 */
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core;
using UnityEngine;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AJ_MK : EnemyDataBase
    {
        public AJ_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
        }
    }
}
