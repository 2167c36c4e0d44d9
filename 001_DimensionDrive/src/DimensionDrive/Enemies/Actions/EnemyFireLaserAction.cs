/*
 * An enemy action that fires one laser from each added cannon, keeps them up for the data's time,
 * then despawns them and finishes. The constructors differ only in the preset laser weapon, which
 * SetLaserType can replace; cannons must be added through AddCannon before start.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.EnemyActions.Data;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
	public class EnemyFireLaserAction : EnemyAction
	{
		private EnemyWeapons.FireLaser fireLaser;
		private List<GameObject> cannons;
		private List<Transform> lasers;
		private float time;
		private Coroutine coroutine;

		public EnemyFireLaserAction(FireBigLaser _data)
		{ 
			cannons = new List<GameObject>(); lasers = new List<Transform>();
			fireLaser = new EnemyWeapons.FireLaser(EnemyWeaponsManager.EnemyWeapons.LaserWide); time = _data.time; data = _data; 
		}

		public EnemyFireLaserAction(FireLaserData _data)
		{
			cannons = new List<GameObject>(); lasers = new List<Transform>();
			fireLaser = new EnemyWeapons.FireLaser(EnemyWeaponsManager.EnemyWeapons.LaserThin0); time = _data.time; data = _data;
		}

		public EnemyFireLaserAction(FireLaserBLData _data)
		{
			cannons = new List<GameObject>(); lasers = new List<Transform>();
			fireLaser = new EnemyWeapons.FireLaser(EnemyWeaponsManager.EnemyWeapons.LaserMedium); time = _data.time; data = _data;
		}
		public void SetLaserType(EnemyWeaponsManager.EnemyWeapons weapontType)
		{
			fireLaser.WeaponType = weapontType;
		}
		public void AddCannon(GameObject cannon)
		{
			cannons.Add(cannon);
		}

		public override void ActionStart()
		{
			for (int i = 0; i < cannons.Count; i++)
				lasers.Add(FireLaser(i));
			coroutine = GameLogic.Instance.StartCoroutine(new Timer(time, false, OnActionFinished).Start());
		}
		private Transform FireLaser(int _canon)
		{
			return fireLaser.Fire(cannons[_canon].transform);
		}
		private void DespawnLaser(int _laserNum)
		{
			// Skips indices with no laser, as on a reset before start or after the list was
			// cleared.
			if (lasers.Count>_laserNum)
				fireLaser.DeSpawn(lasers[_laserNum]);
		}

		private void ResetWeapons()
		{
			for (int i = 0; i < cannons.Count; i++)
				DespawnLaser(i);
			// Clearing lets a later start refill the list from index zero, keeping laser and
			// cannon indices aligned.
			lasers.Clear();
			OnStopCoroutine();
		}
		private void OnStopCoroutine()
		{
			if (coroutine != null)
				GameLogic.Instance.StopCoroutine(coroutine);
			coroutine = null;
		}

		private void OnActionFinished()
		{
			// The coroutine is stopped and nulled here, so the stop inside ResetWeapons finds
			// nothing left to do.
			OnStopCoroutine();
			ResetWeapons();
			OnFinish();
		}

		public override void ActionReset()
		{
			ResetWeapons();
		}
	}
}
