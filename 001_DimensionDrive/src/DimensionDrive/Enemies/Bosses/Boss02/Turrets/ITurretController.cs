/*
 * Internal turret contract: start, stop with a completion callback, and destroy.
 */
using System;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
	internal interface ITurretController
	{
		void OnStart();
		void OnStopTurret(Action endAction);
		void OnDestroyTurret();
	}
}
