/*
 * Data bundles for the sections of a mission report. Each bundle has an updateTime and UI
 * references, and most pair a total float with a current float.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HUD.MissionReport
{
	public struct RKData
	{
		public float 	updateTime;
		public GameObject 	rankIcon;
		public GameObject	rankNumber;
		public GameObject	rankAchieved;
	}

	/// <summary>
	/// Unlike the other structs, this one has a GameObject, an Animator and a single score instead
	/// of a total and current pair.
	/// </summary>
	public struct SCData
	{
		public float   	updateTime;
		public GameObject   textGO;
		public Text     textContainer;
		public Animator  animator;
		public float    score;
	}

	public struct DCData
	{
		public float   	updateTime;
		public Text     textContainer;
		public float    totalDataCubes;
		public float    currentDataCube;
	}

	public struct EWData
	{
		public float   	updateTime;
		public Text     textContainer;
		public float    totalEnergyWarning;
		public float    currentEnergyWarning;
	}

	public struct ENData
	{
		public float   	updateTime;
		public Text     textContainer;
		public float    totalDrives;
		public float    currentDrives;
	}

	/// <summary>
	/// This is the only struct with an Image fillContainer as well as its text.
	/// </summary>
	public struct EDData
	{
		public float   	updateTime;
		public Image    fillContainer;
		public Text     textContainer;
		public float    totalEnemies;
		public float    currentEnemies;
	}
	
}
