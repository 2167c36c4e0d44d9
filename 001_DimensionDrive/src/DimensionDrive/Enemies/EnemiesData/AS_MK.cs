/*
 * Holds an enemy's common values, all of them filled by EnemyDataBase from the config entry for
 * _conf.
 */
using DimensionDrive.Core.Configuration;

using DimensionDrive.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace DimensionDrive.Enemies.EnemiesData
{
    public class AS_MK : EnemyDataBase
    {
        public AS_MK(string _name, EnemyConfiguration.CONF_TYPE _conf)
            : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf)
        {
        }
    }
}
