/*
 * Keeps one shared registry of enemy data objects, keyed by variant name. BuildEnemies fills it
 * with one data object per variant, each paired with its family's configuration type, and
 * GetDataForEnemy looks entries up by that name. The dictionaries start empty, so BuildEnemies
 * must run before lookups can find anything.
 */
using UnityEngine;
using System.Collections.Generic;
using DimensionDrive.Enemies.EnemiesData;
using DimensionDrive.Enemies;

public class EnemyDataManager
{
    #region singleton
    /// <summary>
    /// The runtime builds the static field once, when Nested is first initialized, so every caller
    /// of Instance shares one manager without any locking here.
    /// </summary>
    private class Nested
    {
        internal static readonly EnemyDataManager instance = new EnemyDataManager();
    }

    public static EnemyDataManager Instance
    {
        get
        {
            return Nested.instance;
        }
    }
    #endregion

    private Dictionary<string,Enemy> enemyDataList;
    private Dictionary<string,EnemyDataBase> dataList;

    /// <summary>
    /// Private, so Instance is the only way to reach the manager.
    /// </summary>
    private EnemyDataManager()
    {
        enemyDataList = new Dictionary<string, Enemy>();
        dataList = new Dictionary<string, EnemyDataBase>();
    }

    public void BuildEnemies()
    {
        // Dictionary.Add throws on a duplicate key, so clearing first lets BuildEnemies run again
        // without throwing on its first Add.
        enemyDataList.Clear();
        dataList.Clear();

        // Each key equals the name passed to the constructor. Eleven families times MK1 to MK3
        // give 33 entries, and all three marks of a family share one CONF_TYPE. A new variant
        // needs a key not used here.
        dataList.Add("AS_MK1", new AS_MK("AS_MK1",EnemyConfiguration.CONF_TYPE.AS_CONF));
        dataList.Add("AS_MK2", new AS_MK("AS_MK2",EnemyConfiguration.CONF_TYPE.AS_CONF));
        dataList.Add("AS_MK3", new AS_MK("AS_MK3",EnemyConfiguration.CONF_TYPE.AS_CONF));

        dataList.Add("TL_MK1", new TL_MK("TL_MK1",EnemyConfiguration.CONF_TYPE.TL_CONF));
        dataList.Add("TL_MK2", new TL_MK("TL_MK2",EnemyConfiguration.CONF_TYPE.TL_CONF));
        dataList.Add("TL_MK3", new TL_MK("TL_MK3",EnemyConfiguration.CONF_TYPE.TL_CONF));

        dataList.Add("TU_MK1", new TU_MK("TU_MK1", EnemyConfiguration.CONF_TYPE.TU_CONF));
        dataList.Add("TU_MK2", new TU_MK("TU_MK2", EnemyConfiguration.CONF_TYPE.TU_CONF));
        dataList.Add("TU_MK3", new TU_MK("TU_MK3", EnemyConfiguration.CONF_TYPE.TU_CONF));

        dataList.Add("TP_MK1", new TP_MK("TP_MK1",EnemyConfiguration.CONF_TYPE.TP_CONF));
        dataList.Add("TP_MK2", new TP_MK("TP_MK2",EnemyConfiguration.CONF_TYPE.TP_CONF));
        dataList.Add("TP_MK3", new TP_MK("TP_MK3",EnemyConfiguration.CONF_TYPE.TP_CONF));

        dataList.Add("BL_MK1", new BL_MK("BL_MK1", EnemyConfiguration.CONF_TYPE.BL_CONF));
        dataList.Add("BL_MK2", new BL_MK("BL_MK2", EnemyConfiguration.CONF_TYPE.BL_CONF));
        dataList.Add("BL_MK3", new BL_MK("BL_MK3", EnemyConfiguration.CONF_TYPE.BL_CONF));

        dataList.Add("AF_MK1", new AF_MK("AF_MK1", EnemyConfiguration.CONF_TYPE.AF_CONF));
        dataList.Add("AF_MK2", new AF_MK("AF_MK2", EnemyConfiguration.CONF_TYPE.AF_CONF));
        dataList.Add("AF_MK3", new AF_MK("AF_MK3", EnemyConfiguration.CONF_TYPE.AF_CONF));

        dataList.Add("SF_MK1", new SF_MK("SF_MK1", EnemyConfiguration.CONF_TYPE.SF_CONF));
        dataList.Add("SF_MK2", new SF_MK("SF_MK2", EnemyConfiguration.CONF_TYPE.SF_CONF));
        dataList.Add("SF_MK3", new SF_MK("SF_MK3", EnemyConfiguration.CONF_TYPE.SF_CONF));

        dataList.Add("AB_MK1", new AB_MK("AB_MK1", EnemyConfiguration.CONF_TYPE.AB_CONF));
        dataList.Add("AB_MK2", new AB_MK("AB_MK2", EnemyConfiguration.CONF_TYPE.AB_CONF));
        dataList.Add("AB_MK3", new AB_MK("AB_MK3", EnemyConfiguration.CONF_TYPE.AB_CONF));

        dataList.Add("AT_MK1", new AT_MK("AT_MK1", EnemyConfiguration.CONF_TYPE.AT_CONF));
        dataList.Add("AT_MK2", new AT_MK("AT_MK2", EnemyConfiguration.CONF_TYPE.AT_CONF));
        dataList.Add("AT_MK3", new AT_MK("AT_MK3", EnemyConfiguration.CONF_TYPE.AT_CONF));

        dataList.Add("AV_MK1", new AV_MK("AV_MK1", EnemyConfiguration.CONF_TYPE.AV_CONF));
        dataList.Add("AV_MK2", new AV_MK("AV_MK2", EnemyConfiguration.CONF_TYPE.AV_CONF));
        dataList.Add("AV_MK3", new AV_MK("AV_MK3", EnemyConfiguration.CONF_TYPE.AV_CONF));

        dataList.Add("AJ_MK1", new AJ_MK("AJ_MK1", EnemyConfiguration.CONF_TYPE.AJ_CONF));
        dataList.Add("AJ_MK2", new AJ_MK("AJ_MK2", EnemyConfiguration.CONF_TYPE.AJ_CONF));
        dataList.Add("AJ_MK3", new AJ_MK("AJ_MK3", EnemyConfiguration.CONF_TYPE.AJ_CONF));
    }

    /// <summary>
    /// Uses the default string comparer, which is case-sensitive: "AS_MK2" returns the object added
    /// above, while "as_mk2" or "AS_MK4" return null. A null name throws from ContainsKey.
    /// </summary>
    public EnemyDataBase GetDataForEnemy(string _enemyName)
    {
        if (dataList.ContainsKey(_enemyName))
        {
            return dataList[_enemyName];
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetDataForEnemy but over enemyDataList, returning null for a name it does not
    /// hold.
    /// </summary>
    public Enemy GetEnemyData(string _enemyName)
    {
        if (enemyDataList.ContainsKey(_enemyName))
        {
            return enemyDataList[_enemyName];
        }

        return null;
    }
}
