using System;
using UnityEngine;

/// <summary>
/// Holds per-level movement and scroll tuning: one scroll slot for each level from 1 to 13.
/// </summary>
public class LevelData
{

	[System.Serializable]
	private class LevelScrollData
	{
		public float _bgCamScroll;
		public float _bgCamScrollReverse;
		public float _enCamScrollReverse;
	}
	private LevelData.LevelScrollData[] _scrollData;

	public LevelData()
	{
		// Thirteen entries, all with the same defaults, one per level.
		_scrollData = new LevelData.LevelScrollData[13];
		for (int i = 0; i < _scrollData.Length; ++i)
		{
			_scrollData[i] = new LevelData.LevelScrollData();
			_scrollData[i]._bgCamScroll = 30.0f;
			_scrollData[i]._bgCamScrollReverse = 5.0f;
			_scrollData[i]._enCamScrollReverse = 30.0f;
		}
		OnInitialize();
	}
	public float PlayerRotationsSpeed
	{
		get;
		set;
	}
	public float PlayerMoveSpeed
	{
		get;
		set;
	}
	public float PlayerDashDistance
	{
		get;
		set;
	}
	public float PlayerMaxRotation
	{
		get;
		set;
	}
	public float PlayerMargin
	{
		get;
		set;
	}
	public float bgCamScroll
	{
		get;
		set;
	}
	public float bgCamScrollReverse
	{
		get;
		set;
	}
	public float enCamScroll
	{
		get;
		set;
	}

	private void OnInitialize()
	{
		PlayerDashDistance = 65.0f;
		PlayerMoveSpeed = 120.0f;
		PlayerMargin = 0.2f;
		PlayerMaxRotation = 0.25f;
		PlayerRotationsSpeed = 300.0f;
		// enCamScroll takes the reverse value from its slot, which is 30 by default.
		// The tutorial (0) and the weekly level (20) take the slot of the nearest level.
		int slot = Mathf.Clamp(GameCore.Instance.CurrentLevel, 1, _scrollData.Length) - 1;
		enCamScroll = _scrollData [slot]._enCamScrollReverse;
		bgCamScroll = _scrollData [slot]._bgCamScroll;
		bgCamScrollReverse = _scrollData [slot]._bgCamScrollReverse;
		// Aspect ratio, for example 1920 / 1080 ≈ 1.78. The cast to float avoids integer division.
		GameCore.Instance.SpeedRatio = Screen.width / (float)Screen.height;
	}
}
