/*
 * Holds an enemy's common values, all of them filled by EnemyDataBase from the _conf config entry
 * and the row picked by _name.
 */
using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using Newtonsoft.Json;
using UnityEngine;
using DimensionDrive.Core;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AT_MK : EnemyDataBase
    {
        public AT_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
        }
    }
}
