/*
 * Common header fields of each serialized enemy entry; enemy becomes EnemyDataBase.name.
 */
using System;

namespace DimensionDrive.Enemies
{
    [Serializable]
    public abstract class EnemyDataGeneric
    {
        public string enemy;
        public string shortname;
        public int preload_amount;
    }
}
