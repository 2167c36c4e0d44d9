/*
 * Builds, once and on first use, a table from each curve name to a tween path and to per-enemy
 * speeds read from a JSON resource. The constructor loads the JSON, parses each path_name into
 * CurveNames and loads a prefab of the same name for its LeanTweenPath. Lookups then answer null
 * or zero for unknown curves or enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Enemies
{

	public class PathManager
	{
		public enum CurveNames
		{
			PatternStraight,
			CircleInAndOutLeft,
			CircleInAndOutRight,
			CircularLeft,
			HalfLeft,
			HalfRight,
			InAndOut,
			PatternSLeft,
			PatternSRight,
			QuarterLeft,
			QuarterRight,
			ZigZag,
			EnterClockWise,
			ExitUpLeft,
			ExitUpRight,
			EnterCounterClockWise,
			ExitClockWise,
			ExitCounterClockWise,
			PatternStraightShort
		}

		/// <summary>
		/// Returns an enum's values as a typed sequence, in the order Enum.GetValues gives them.
		/// </summary>
		public static class EnumUtil
		{
			public static IEnumerable<T> GetValues<T>()
			{
				return Enum.GetValues(typeof(T)).Cast<T>();
			}
		}
		
		
		private Dictionary<CurveNames, PathData> pathsList;
		
		private EnemyCurvesList curvesJson = null;

		#region Getters / Setters
		public static PathManager Instance
		{
			get { return Nested.instance; }
		}
		#endregion

		private PathManager()
		{
			LoadConfiguration ();

			pathsList = new Dictionary<CurveNames, PathData>();
			
			for(int i = 0; i < curvesJson.data.Length; i++)
			{				
				PathData newPath = new PathData ();
				newPath.configurations = new Dictionary<string, PathData.PathConfig[]> ();
				
				// Enum.Parse throws when a path_name matches no CurveNames member, and a repeated
				// path_name makes the later Add throw.
				CurveNames curveType = (CurveNames) Enum.Parse(typeof(CurveNames), curvesJson.data[i].path_name );
				
				for(int j = 0; j < curvesJson.data[i].curve_values.Length; j++)
				{	
					string enemyShip = curvesJson.data[i].curve_values[j].enemy;
					PathData.PathConfig[] config = new PathData.PathConfig[curvesJson.data[i].curve_values[j].values.Length];
					
					for(int k = 0; k < curvesJson.data[i].curve_values[j].values.Length; k++)
					{
						// Entries are named by position, so the first speed listed for enemy "AB"
						// becomes "AB_MK1" and the second "AB_MK2".
						config[k].name = enemyShip + "_MK" + (k + 1);
						config[k].speed = curvesJson.data[i].curve_values[j].values[k].speed;
					}

					newPath.configurations.Add (enemyShip, config);					
					
					// The path is loaded inside the enemy loop, so a curve with no curve_values
					// entries keeps a null path.
					newPath.path = ((GameObject)Resources.Load(curvesJson.data[i].path_name)).GetComponent<LeanTweenPath>();					
				}

				pathsList.Add(curveType, newPath);
			}
		}
		
		private class Nested
		{
			/// <summary>
			/// The explicit static constructor keeps the instance from being built before Nested is
			/// first touched, that is, before the first Instance read.
			/// </summary>
			static Nested(){}
			internal static readonly PathManager instance = new PathManager ();
		}
		
		public LeanTweenPath GetPath(CurveNames _path)
		{
			if (pathsList.ContainsKey (_path)){
				return pathsList[_path].path;
			}
			else
				return null;
		}
		
		public float GetSpeedForPath(CurveNames _path, string _enemy, string _type)
		{
			if (pathsList.ContainsKey (_path)) {

				if (pathsList[_path].configurations.ContainsKey(_enemy)){

					// "MK1" reads index 0, "MK2" index 1, and any other string, null included,
					// reads index 2, so that lookup needs at least three speed entries.
					PathData.PathConfig pathConfig = pathsList[_path].configurations [_enemy] [_type == "MK1" ? 0 : _type == "MK2" ? 1 : 2];

					return pathConfig.speed;
				}
				else
					return 0.0f;

			} else
				return 0.0f;
		}

		public void LoadConfiguration()
		{
			TextAsset jsonCurves = Resources.Load("enemies/00_enemy_paths") as TextAsset;

			curvesJson = JsonUtility.FromJson<EnemyCurvesList>(jsonCurves.text);
		}		
	}

	internal class PathData
	{
		public LeanTweenPath path;
		public Dictionary<string, PathConfig[]> configurations;

		public struct PathConfig
		{
			public string name;
			public float speed;
		}
	}

	[Serializable]
	public class EnemyCurvesList 
	{
		public EnemyCurve[] data;
	}

	[Serializable]
	public class EnemyCurve
	{
		public string path_name;
		public EnemyCurveData[] curve_values;
	}

	[Serializable]
	public class EnemyCurveData
	{
		public string enemy;
		public CurveData[] values;
	}

	[Serializable]
	public class CurveData
	{
		public float speed;
	}

}//end namespace
