/*
 * Switches one boss core between three looks and decides whether player bullets on it count.
 * OnEnableCore shows the red core and routes the collision control's bullet hits through
 * OnPlayerBullets, which flashes every child mesh and then calls the callback passed in.
 * OnDisableCore (blue) and OnCoreEnded (grey) clear that route, and OnInitialize picks the
 * starting colour from the parent object's name.
 */
using System;
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
	public class Boss03CoreController : TAGameObject
	{
		[SerializeField]
		private GameObject _blueCore;

		[SerializeField]
		private GameObject _redCore;

		[SerializeField]
		private GameObject _greyCore;

		[SerializeField]
		private EnemyCollisionControl _enemyColControl;

		private MeshFlashController[] _enemyFlashControllers;

		private Action _onPayerBullets;

		private void Awake()
		{
			OnInitialize();
			_enemyFlashControllers = base.gameObject.GetComponentsInChildren<MeshFlashController>();
		}

		public void OnInitialize()
		{
			_greyCore.SetActive(false);
			// Parents named "Boss_3_TL" or "Boss_3_TR" start red, and parents named "Boss_3_BL" or
			// "Boss_3_BR" start blue; any other parent name leaves both hidden.
			if (base.transform.parent.name == "Boss_3_TL" || base.transform.parent.name == "Boss_3_TR")
			{
				_redCore.SetActive(true);
			}
			else
			{
				_redCore.SetActive(false);
			}
			if (base.transform.parent.name == "Boss_3_BL" || base.transform.parent.name == "Boss_3_BR")
			{
				_blueCore.SetActive(true);
			}
			else
			{
				_blueCore.SetActive(false);
			}
		}

		public void OnEnableCore(Action onPlayerBullets)
		{
			_onPayerBullets = onPlayerBullets;
			_enemyColControl.OnPlayerBulletsDLG = OnPlayerBullets;
			_greyCore.SetActive(false);
			_redCore.SetActive(true);
			_blueCore.SetActive(false);
		}

		private void OnPlayerBullets()
		{
			for (int i = 0; i < _enemyFlashControllers.Length; i++)
			{
				_enemyFlashControllers[i].OnStartFlash();
			}
			// Requires OnEnableCore to have stored the callback first.
			_onPayerBullets.Invoke();
		}

		public void OnDisableCore()
		{
			_enemyColControl.OnPlayerBulletsDLG = null;
			_greyCore.SetActive(false);
			_redCore.SetActive(false);
			_blueCore.SetActive(true);
		}

		public void OnCoreEnded()
		{
			_enemyColControl.OnPlayerBulletsDLG = null;
			_greyCore.SetActive(true);
			_redCore.SetActive(false);
			_blueCore.SetActive(false);
		}
	}
}
