/*
 * Holds an enemy's common values, filled entirely by EnemyDataBase from the config entry for _conf
 * and the MK tag in _name.
 */
using DimensionDrive.Core.Configuration;

using UnityEngine;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Audio;
using Newtonsoft.Json;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AV_MK : EnemyDataBase
    {
        public AV_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
        }
    }
}
