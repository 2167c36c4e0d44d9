/*
 * Enemy data for TP enemies, built from the configuration entry for _conf.
 */
using UnityEngine;
using DimensionDrive.Enemies;

public class TP_MK : EnemyDataBase  {

    public float weaponRotation;

    public TP_MK(string _name, EnemyConfiguration.CONF_TYPE _conf) : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf) {

    }

}
