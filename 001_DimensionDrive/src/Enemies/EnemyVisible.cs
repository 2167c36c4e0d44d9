/*
 * Relays Unity's renderer visibility callbacks to two actions; Initialize must supply both before
 * visibility first changes.
 */
using UnityEngine;
using System;

using ObdaRex;

namespace Enemies
{
	public class EnemyVisible : TAGameObject 
	{
		private Action OnVisble;
		private Action OnInvisible;

		public void Initialize (Action _OnVisible, Action _OnInvisible)
		{
			OnVisble = _OnVisible;
			OnInvisible = _OnInvisible;
		}

		void OnBecameVisible()
		{
			OnVisble();
		}

		void OnBecameInvisible()
		{
			OnInvisible();
		}
	}
}
