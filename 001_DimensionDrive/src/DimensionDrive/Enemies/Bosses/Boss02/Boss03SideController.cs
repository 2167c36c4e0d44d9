/*
 * Drives one side of the boss: its arms, shield, core visual, cannons and effects. Awake caches
 * the arms' world positions and the cannons' rotations so that OnInitialize and OnResetCannons can
 * restore them, and it wires arm collisions to raise PLAYER_COL_ENV. OnSpawned slides both arms to
 * local X 0 over 3 seconds and starts a self-rescheduling effect loop, which runs until
 * StopAllCoroutines in OnInitialize. OnExplodeSide plays a chain of explosions across
 * _explosionsGO.
 */
using System;
using System.Collections;
using UnityEngine;
using ObdaRex;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
	public class Boss03SideController : TAGameObject
	{
		[SerializeField]
		private GameObject _bossCore;

		private Vector3[] _bossArmsInitialPos;

		[SerializeField]
		private GameObject _leftArm;

		[SerializeField]
		private GameObject _rightArm;

		[SerializeField]
		private GameObject _shield;

		[SerializeField]
		private EnemyCollisionControl[] _armsColControl;

		[SerializeField]
		private GameObject[] _cannonsFX;

		[SerializeField]
		private GameObject[] _cannons;

		private Quaternion[] _cannonsRotations;

		[SerializeField]
		private GameObject[] _fxList;

		[SerializeField]
		private GameObject[] _explosionsGO;

		private float _timeSinceEnabled;

		private void Awake()
		{
			_bossArmsInitialPos = new Vector3[2];
			// Stores world positions, which OnInitialize writes back as world positions to undo
			// the OnSpawned tween.
			_bossArmsInitialPos[0] = _leftArm.transform.position;
			_bossArmsInitialPos[1] = _rightArm.transform.position;
			_bossCore.SetActive(false);
			_shield.SetActive(false);
			for (int i = 0; i < _armsColControl.Length; i++)
			{
				_armsColControl[i].OnPlyerCollisionDLG = OnPlayerArmCol;
				_armsColControl[i].OnPlayerBulletsDLG = OnPlayerBullets;
			}
			_cannonsRotations = new Quaternion[_cannons.Length];
			for (int j = 0; j < _cannons.Length; j++)
			{
				_cannonsRotations[j] = _cannons[j].transform.rotation;
			}
			for (int k = 0; k < _fxList.Length; k++)
			{
				_fxList[k].SetActive(false);
			}
			_timeSinceEnabled = 0f;
		}

		public void OnInitialize()
		{
			StopAllCoroutines();
			_leftArm.transform.position = _bossArmsInitialPos[0];
			_rightArm.transform.position = _bossArmsInitialPos[1];
			_bossCore.SetActive(false);
			_shield.SetActive(false);
			for (int i = 0; i < _fxList.Length; i++)
			{
				_fxList[i].SetActive(false);
			}
			_timeSinceEnabled = 0f;
		}

		public void OnSpawned()
		{
			_bossCore.SetActive(false);
			// Only the local x coordinate is tweened, to 0 over 3 seconds.
			LeanTween.moveLocalX(_leftArm, 0f, 3f);
			LeanTween.moveLocalX(_rightArm, 0f, 3f);
			StartCoroutine(new Timer(UnityEngine.Random.Range(1, 2), autoRepeat: false, OnNextFX).Start());
			OnResetCannons();
			for (int i = 0; i < _cannonsFX.Length; i++)
			{
				_cannonsFX[i].SetActive(false);
			}
		}

		/// <summary>
		/// Hides every effect, shows one at random (the integer Random.Range excludes its upper
		/// bound, so any index from 0 to Length-1 can come up), then schedules itself again.
		/// </summary>
		private void OnNextFX()
		{
			for (int i = 0; i < _fxList.Length; i++)
			{
				_fxList[i].SetActive(false);
			}
			int num = UnityEngine.Random.Range(0, _fxList.Length);
			_fxList[num].SetActive(true);
			StartCoroutine(new Timer(UnityEngine.Random.Range(1, 2), autoRepeat: false, OnNextFX).Start());
		}

		public void OnResetCannons()
		{
			for (int i = 0; i < _cannons.Length; i++)
			{
				// Restores the rotations captured in Awake and hides the cannon effects.
				_cannons[i].transform.rotation = _cannonsRotations[i];
			}
			for (int j = 0; j < _cannonsFX.Length; j++)
			{
				_cannonsFX[j].SetActive(false);
			}
		}

		public void OnShowShield()
		{
			_shield.SetActive(true);
		}

		public void OnDisableShield()
		{
			_shield.SetActive(false);
		}

		public void OnShowCore()
		{
			_bossCore.SetActive(true);
		}

		private void OnPlayerArmCol(int playerNum)
		{
			// Sends the player number as a string so listeners can tell which player hit the arm.
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_COL_ENV, playerNum.ToString()));
		}

		private void OnPlayerBullets()
		{
		}

		public void OnExplodeSide()
		{
			StartCoroutine(WaitForSec());
		}

		/// <summary>
		/// Fires small explosions 0.1 seconds apart on every point except the last, then a big one
		/// on the last point. With four points, small ones go off at 0, 1 and 2 over 0.3 seconds,
		/// and the big one at 3.
		/// </summary>
		private IEnumerator WaitForSec()
		{
			float waitTimeSmall = 0.1f;
			int i = 0;
			while (i < _explosionsGO.Length - 1)
			{
				CameraManager.Instance.AddSEnemyExplosionShake();
				DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Small);
				ExplosionsManager.Instance.AddSmallExplosion(_explosionsGO[i].transform.position, Quaternion.identity);
				yield return new WaitForSeconds(waitTimeSmall);
				i++;
			}
			CameraManager.Instance.AddBEnemyExplosionShake();
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
			ExplosionsManager.Instance.AddBigExplosion(_explosionsGO[_explosionsGO.Length - 1].transform.position, Quaternion.identity);
		}
	}
}
