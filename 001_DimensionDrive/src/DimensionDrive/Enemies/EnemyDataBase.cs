/*
 * Holds one enemy's runtime values, copied from a config row picked by its name, and hands out a
 * separate copy for each spawn. ShallowCopy scales that copy for two-player mode.
 */
using System;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Enemies
{
    public abstract class EnemyDataBase
    {
        protected string name;
        public float energyGiven;
        public float shield;
        public float pointsGiven;
        public bool isActive;
        public float firingRate;
        public float explosionsSize;
        public float speed;

        public EnemyDataBase(EnemyData _data, string _name,EnemyConfiguration.CONF_TYPE _conf)
        {
            // MK1 is checked first, so a name with both tags gets row 0 and a name with neither
            // gets row 2.
            int index = _name.Contains("MK1") ? 0 : _name.Contains("MK2") ? 1 : 2;
            confType = _conf;
            // name comes from the config's enemy field, not from _name, which only picks the row.
            name = _data.enemy;
            energyGiven = _data.data[index].energy_given;
            shield = _data.data[index].shield;
            pointsGiven = _data.data[index].points_given;
            firingRate = _data.data[index].firing_rate;
            explosionsSize = _data.data[index].explosion_size;
            speed = _data.data[index].speed;
        }

        public EnemyConfiguration.CONF_TYPE confType { get; set; }

        public EnemyDataBase ShallowCopy()
        {
            EnemyDataBase _enemyDataBaseAux = (EnemyDataBase)this.MemberwiseClone();
            // Only the copy is scaled, so nothing compounds: with a multiplier of 2, a shield of
            // 100 becomes 200 on every copy and never 400.
            if (GameSettings.Instance.isTwoPlayersMode())
            {
                _enemyDataBaseAux.shield *= GameSettings.Instance.lifeMulti2P();
                _enemyDataBaseAux.energyGiven *= GameSettings.Instance.lifeMulti2P();
            }
            return _enemyDataBaseAux;
        }
    }
}
