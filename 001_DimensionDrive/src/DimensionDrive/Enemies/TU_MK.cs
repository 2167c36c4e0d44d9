/*
 * Data for TU turrets, built from the configuration entry for _conf; TU_MK_Control sets isAimed
 * after copying it.
 */
using UnityEngine;

namespace DimensionDrive.Enemies {
    public class TU_MK : EnemyDataBase {
        
        public bool isAimed;       
        public float weaponRotation;

        public TU_MK(string _name, EnemyConfiguration.CONF_TYPE _conf) : base(EnemyConfiguration.Instance.EnemiesData[_conf], _name, _conf) {
            
        }

    }

}
