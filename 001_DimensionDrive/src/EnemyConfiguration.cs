/*
 * Holds one shared set of enemy configuration, reached through Instance. The constructor only
 * creates DataObject. Load then fills it with two key-value stores, pool and move, read from
 * files, and replaces EnemiesData with per-enemy data parsed by JsonUtility from text assets in
 * Resources. GetValueForKey works right after construction and returns an empty string until Load
 * runs. GetEnemyData and Save need Load first, because EnemiesData stays null and DataObject empty
 * until then.
 */
using System.Collections;
using System.Collections.Generic;
using ObdaRex;
using System.Xml.Serialization;
using UnityEngine;
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.EnemiesData.SerializableData;

[XmlRoot("ArrayList")]
public class EnemyConfiguration{
	#region START PATH CONSTANTS
	const string ENEMIES_POOL_CONF = "dat_10.txt";

    const string AS_CONF_FILE = "enemies/02_as_data";
    const string TU_CONF_FILE = "enemies/02_tu_data";
    const string TL_CONF_FILE = "enemies/tl/tl_data";
    const string TP_CONF_FILE = "enemies/tp/tp_data";
    const string BL_CONF_FILE = "enemies/02_bl_data";
    const string AF_CONF_FILE = "enemies/02_af_data";
    const string SF_CONF_FILE = "enemies/02_sf_data";
    const string AJ_CONF_FILE = "enemies/aj/aj_data";
    const string AB_CONF_FILE = "enemies/02_ab_data";
    const string AT_CONF_FILE = "enemies/at/at_data";
    const string AV_CONF_FILE = "enemies/av/av_data";

	const string MOVE_CONF_FILE = "dat_9.txt";

	#endregion

	/// <summary>
	/// Load never loads BOSS1_CONF, so lookups for it return null or an empty string.
	/// </summary>
	public enum CONF_TYPE
	{
		POOL_CONF,
		MOVE_CONF,
		AS_CONF,
		AF_CONF,
		AB_CONF,
		SF_CONF,
		BL_CONF,
		TU_CONF,
		TL_CONF,
		TP_CONF,
		AT_CONF,
		AV_CONF,
		BOSS1_CONF,
        AJ_CONF
	}
	
	public Dictionary<CONF_TYPE,GenericKVManager> DataObject{
		get;
		set;
	}

    public Dictionary<CONF_TYPE, EnemyData> EnemiesData
    {
        get;
        set;
    }

	public static EnemyConfiguration Instance{
		get{
			return Nested.instance;
		}
	}
	
	/// <summary>
	/// The runtime builds the instance once, no later than the first use of Nested, so Instance
	/// needs no lock.
	/// </summary>
	class Nested 
	{
		internal static readonly EnemyConfiguration instance = new EnemyConfiguration ();
	}
	
	//--Some clases should use run time instantiate, but the pool configuraiton should be static and immutable and easy to access
	EnemyConfiguration ()
	{
		DataObject = new Dictionary<CONF_TYPE,GenericKVManager>();
	}
	
	public void Load(){
		// Clearing first lets Load run again without Add throwing on existing keys; EnemiesData is
		// likewise replaced with a new dictionary.
		DataObject.Clear ();
		
		GenericKVManager instancePool = new GenericKVManager(false);
			instancePool.Load (ENEMIES_POOL_CONF);
		DataObject.Add (CONF_TYPE.POOL_CONF,instancePool);

		GenericKVManager instance = new GenericKVManager(false);
			instance.Load (MOVE_CONF_FILE);		
		DataObject.Add (CONF_TYPE.MOVE_CONF,instance);

        EnemiesData = new Dictionary<CONF_TYPE, EnemyData>();

        // For a missing resource, Resources.Load returns null and reading .text then throws, which
        // aborts the rest of Load.
        EnemiesData.Add(CONF_TYPE.AS_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(AS_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.TL_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(TL_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.TU_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(TU_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.TP_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(TP_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.BL_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(BL_CONF_FILE) as TextAsset).text));
        // AF, SF and AB data are parsed as their own types so that JsonUtility fills the fields
        // those types declare, then stored as EnemyData.
        EnemiesData.Add(CONF_TYPE.AF_CONF, (EnemyData)JsonUtility.FromJson<EnemyDataAF>((Resources.Load(AF_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.SF_CONF, (EnemyData)JsonUtility.FromJson<EnemyDataSF>((Resources.Load(SF_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.AB_CONF, (EnemyData)JsonUtility.FromJson<ABSerializableData>((Resources.Load(AB_CONF_FILE) as TextAsset).text));
        EnemiesData.Add(CONF_TYPE.AT_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(AT_CONF_FILE) as TextAsset).text));
		EnemiesData.Add(CONF_TYPE.AV_CONF, JsonUtility.FromJson<EnemyData>((Resources.Load(AV_CONF_FILE) as TextAsset).text));
		EnemiesData.Add(CONF_TYPE.AJ_CONF, (EnemyData)JsonUtility.FromJson<EnemyData>((Resources.Load(AJ_CONF_FILE) as TextAsset).text));


    }

    /// <summary>
    /// Loads into the caller's manager without registering it in DataObject.
    /// </summary>
    public void Load(string _fileName, GenericKVManager _dataManager)
    {
        _dataManager.Load(_fileName);
    }
	
	/// <summary>
	/// Writes the manager for the given type, but always under the pool file name. A type not in
	/// DataObject throws KeyNotFoundException.
	/// </summary>
	public void Save(CONF_TYPE _configurationType){
		Save (ENEMIES_POOL_CONF, DataObject[_configurationType]);
	}
	
	public void Save(string _fileName,GenericKVManager _dataManager){
		_dataManager.Save (_fileName);
	}

    #region AS
    /// <summary>
    /// Returns null for types with no entry, such as POOL_CONF, MOVE_CONF and BOSS1_CONF.
    /// </summary>
    public EnemyDataGeneric GetEnemyData(CONF_TYPE _configurationType)
    {
        if (EnemiesData.ContainsKey(_configurationType))
        {
            return EnemiesData[_configurationType];
        }

        return null;
    }

    public string GetValueForKey(string _key,CONF_TYPE _configurationType){

		string result = string.Empty;
		
		// Only POOL_CONF and MOVE_CONF have stores, so other types yield an empty string.
		if(DataObject.ContainsKey(_configurationType)){
			result = DataObject[_configurationType].GetValueForKey(_key);
		} 
		
		return result;
	}
	#endregion
}
