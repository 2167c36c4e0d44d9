/*
 * Runs a three-phase boss fight. A trigger hit by a collider whose name contains "Top" starts a
 * scripted appear sequence. When that sequence finishes, OnStartAttacks builds fresh left and
 * right EnemyActionManagers from JSON attack scripts, and each manager's finish callback calls
 * OnStartAttacks again, so attacks keep looping. Hits on an enabled core reach OnPlayerBullets,
 * which drains the shield of the current _transformationsData entry; once the shield drops below
 * zero, the status moves through a super attack, a core swap and a final explosion. The
 * BOSS_03_OPEN_CORE and BOSS_03_RESET_CANNONS events change cores and cannons from outside, and
 * OnInitializeBase puts everything back to WAITING.
 */
using System.Collections.Generic;
using UnityEngine;
using ObdaRex;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.SFX;
using DimensionDrive.Weapons.Player;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
	public class Boss03Controller : TAGameObject, IUpdatableObject, IResetableObject, IInitializableObject
	{
		/// <summary>
		/// Fight phases in order, and both OnStartAttacks and OnPlayerBullets branch on them.
		/// OnStartAttacks has no branch for WAITING or ENDING, so no attacks are scheduled in those
		/// states.
		/// </summary>
		private enum BOSS03_STATUS
		{
			WAITING,
			OPENING_STEP1,
			STEP1,
			ENDING_STEP1,
			STEP2,
			ENDING_STEP2,
			STEP3,
			ENDING
		}

		[SerializeField]
		private Boss03TransformationData[] _transformationsData;

		[SerializeField]
		private Boss03SideController[] _bossSideControllers;

		[SerializeField]
		private Boss03CoreController[] _bossCoreControllers;

		[SerializeField]
		private Collider _spawnerCollider;

		[Header("AppearFX")]
		[SerializeField]
		private GameObject[] _appearGO;

		[Header("EnergyBars")]
		[SerializeField]
		private GameObject[] energyBars;

		private EnemyHealhBarController[] lifeBarControllers;

		/// <summary>
		/// Plays the appear sequence from the first phase's _appearFile. It is reset in
		/// OnInitializeBase but never rebuilt.
		/// </summary>
		private EnemyActionManager _actionManager;

		/// <summary>
		/// The left and right attack managers are replaced on every new attack. They stay null
		/// until the first attack, which is why OnInitializeBase and the OnNext methods check for
		/// null.
		/// </summary>
		private EnemyActionManager _actionManagerRight;

		private EnemyActionManager _actionManagerLeft;

		/// <summary>
		/// Holds whichever action list was built last. Each builder call overwrites it after the
		/// previous list has been handed to its manager.
		/// </summary>
		private Dictionary<int, List<EnemyAction>> _enemyActions;

		private BOSS03_STATUS _bossStatus;

		/// <summary>
		/// Attack indices already used in the current cycle. It is cleared once it holds as many
		/// entries as there are left attack files, so every attack plays once before any repeats.
		/// </summary>
		private List<int> _playedAttacks;

		/// <summary>
		/// Index into _transformationsData, not into the attack files.
		/// </summary>
		private int _currentAttack;

		private void Awake()
		{
			EventManager.Instance.AddEventListener(Globals.BOSS_03_OPEN_CORE, OnEvent);
			EventManager.Instance.AddEventListener(Globals.BOSS_03_RESET_CANNONS, OnEvent);
			_bossStatus = BOSS03_STATUS.WAITING;
		}

		private void Start()
		{
			// Creates one health bar per energyBars anchor, zeroes its local transform and hides
			// its parent until OnOpenCore shows it. All bars start sized to the first phase's
			// shield.
			lifeBarControllers = new EnemyHealhBarController[energyBars.Length];
			for (int i = 0; i < energyBars.Length; i++)
			{
				GameObject gameObject = Object.Instantiate(EnemyManager.Instance.HealtBarBossPrefab);
				gameObject.transform.parent = energyBars[i].transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				lifeBarControllers[i] = gameObject.GetComponentInChildren<EnemyHealhBarController>();
				lifeBarControllers[i].transform.parent.gameObject.SetActive(false);
				lifeBarControllers[i].TotalLife = _transformationsData[0]._shield;
			}
			_actionManager = EnemyActionManager.create();
			string text = _transformationsData[0]._appearFile.text;
			_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManager.OnActionFinished);
			_actionManager.ActionsList = _enemyActions;
			for (int j = 0; j < _appearGO.Length; j++)
			{
				_appearGO[j].SetActive(false);
			}
			GameLogic.Instance.RegisterResetableObject(this);
			GameLogic.Instance.RegisterInitializableObject(this);
		}

		public void OnPlayerDied()
		{
			OnInitializeBase();
		}

		public void OnInitializeBase()
		{
			// Cancels pending Timer callbacks such as OnStartStep3 and OnBossEnded, which would
			// otherwise fire after the reset.
			StopAllCoroutines();
			for (int i = 0; i < _bossSideControllers.Length; i++)
			{
				_bossSideControllers[i].OnInitialize();
			}
			for (int j = 0; j < _bossCoreControllers.Length; j++)
			{
				_bossCoreControllers[j].OnInitialize();
			}
			_spawnerCollider.enabled = true;
			_bossStatus = BOSS03_STATUS.WAITING;
			// Refills every phase's shield, because OnPlayerBullets only ever subtracts from
			// _currentShield.
			for (int k = 0; k < _transformationsData.Length; k++)
			{
				_transformationsData[k]._currentShield = _transformationsData[k]._shield;
			}
			for (int l = 0; l < lifeBarControllers.Length; l++)
			{
				lifeBarControllers[l].transform.parent.gameObject.SetActive(false);
				lifeBarControllers[l].TotalLife = _transformationsData[0]._shield;
				lifeBarControllers[l].UpdateBar(_transformationsData[0]._shield);
			}
			// _playedAttacks and _currentAttack are left untouched here; the OPENING_STEP1 branch
			// of OnStartAttacks resets both when the next fight starts.
			_actionManager.OnManagerReset();
			if (_actionManagerRight != null)
			{
				_actionManagerRight.OnCancelAllActions();
			}
			if (_actionManagerLeft != null)
			{
				_actionManagerLeft.OnCancelAllActions();
			}
			for (int m = 0; m < _appearGO.Length; m++)
			{
				_appearGO[m].SetActive(false);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			// The name check is case-sensitive.
			if (!other.name.Contains("Top"))
			{
				return;
			}
			OnSpawned();
		}

		private void OnSpawned()
		{
			for (int i = 0; i < _bossSideControllers.Length; i++)
			{
				_bossSideControllers[i].OnSpawned();
			}
			_spawnerCollider.enabled = false;
			_actionManager.OnManagerStart();
			// When the appear sequence finishes it hands over to OnStartAttacks, and the status
			// set on the next line selects that method's opening branch.
			_actionManager.OnManagerFinished = OnStartAttacks;
			_bossStatus = BOSS03_STATUS.OPENING_STEP1;
		}

		/// <summary>
		/// Serves as the finish callback of every regular attack manager. It picks one unplayed
		/// attack index and restarts the managers the current phase uses. The same index is used
		/// for both _attacksLeftFiles and _attacksRightFiles, so the right array must be at least
		/// as long as the left.
		/// </summary>
		private void OnStartAttacks()
		{
			if (_bossStatus == BOSS03_STATUS.OPENING_STEP1)
			{
				// First call after the appear sequence: resets to phase 0, hides the appear FX,
				// shows the side cores, sizes the bars and refills the shield.
				_currentAttack = 0;
				for (int i = 0; i < _appearGO.Length; i++)
				{
					_appearGO[i].SetActive(false);
				}
				for (int j = 0; j < _bossSideControllers.Length; j++)
				{
					_bossSideControllers[j].OnShowCore();
				}
				for (int k = 0; k < lifeBarControllers.Length; k++)
				{
					lifeBarControllers[k].TotalLife = _transformationsData[_currentAttack]._shield;
				}
				_transformationsData[_currentAttack]._currentShield = _transformationsData[_currentAttack]._shield;
			}
			if (_bossStatus == BOSS03_STATUS.OPENING_STEP1 || _bossStatus == BOSS03_STATUS.STEP1)
			{
				if (_bossStatus == BOSS03_STATUS.OPENING_STEP1 || _playedAttacks.Count == _transformationsData[_currentAttack]._attacksLeftFiles.Length)
				{
					_playedAttacks = new List<int>();
				}
				// Example with three left attack files: if [0, 2] has been played, the loop
				// rerolls until it draws 1. Adding 1 brings the count to 3, so the next call
				// starts a fresh list. The reroll always ends, because the list is cleared before
				// it can hold every index.
				int num = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				while (_playedAttacks.Contains(num))
				{
					num = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				}
				_playedAttacks.Add(num);
				// Both managers get the same index. Whichever finishes first calls back here, and
				// OnNextLeft and OnNextRight cancel and replace both, so in this branch the two
				// sides restart together.
				_bossStatus = BOSS03_STATUS.STEP1;
				OnResetCannons();
				OnNextLeft(num);
				OnNextRight(num);
			}
			else if (_bossStatus == BOSS03_STATUS.ENDING_STEP1)
			{
				// During ENDING_STEP1 the left manager runs the super attack, so only the right
				// side gets a new regular attack.
				if (_bossStatus == BOSS03_STATUS.OPENING_STEP1 || _playedAttacks.Count == _transformationsData[_currentAttack]._attacksLeftFiles.Length)
				{
					_playedAttacks = new List<int>();
				}
				int num2 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				while (_playedAttacks.Contains(num2))
				{
					num2 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				}
				_playedAttacks.Add(num2);
				OnResetCannons();
				OnNextRight(num2);
			}
			else if (_bossStatus == BOSS03_STATUS.STEP2)
			{
				// STEP2 and STEP3 play both sides as STEP1 does, drawing from the phase that
				// OnSuperAttackEnded or OnStartStep3 selected.
				if (_playedAttacks.Count == _transformationsData[_currentAttack]._attacksLeftFiles.Length)
				{
					_playedAttacks = new List<int>();
				}
				int num3 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				while (_playedAttacks.Contains(num3))
				{
					num3 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				}
				_playedAttacks.Add(num3);
				OnResetCannons();
				OnNextLeft(num3);
				OnNextRight(num3);
			}
			else if (_bossStatus == BOSS03_STATUS.ENDING_STEP2)
			{
				// During ENDING_STEP2 the right manager runs the super attack, so only the left
				// manager is replaced here.
				if (_playedAttacks.Count == _transformationsData[_currentAttack]._attacksLeftFiles.Length)
				{
					_playedAttacks = new List<int>();
				}
				int num4 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				while (_playedAttacks.Contains(num4))
				{
					num4 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				}
				_playedAttacks.Add(num4);
				OnResetCannons();
				OnResetCannons();
				if (_actionManagerLeft != null)
				{
					_actionManagerLeft.OnCancelAllActions();
					_actionManagerLeft.OnManagerReset();
				}
				_actionManagerLeft = EnemyActionManager.create();
				string text = _transformationsData[_currentAttack]._attacksRightFiles[num4].text;
				_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManagerLeft.OnActionFinished);
				_actionManagerLeft.ActionsList = _enemyActions;
				_actionManagerLeft.OnManagerStart();
				_actionManagerLeft.OnManagerFinished = OnStartAttacks;
			}
			else if (_bossStatus == BOSS03_STATUS.STEP3)
			{
				if (_playedAttacks.Count == _transformationsData[_currentAttack]._attacksLeftFiles.Length)
				{
					_playedAttacks = new List<int>();
				}
				int num5 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				while (_playedAttacks.Contains(num5))
				{
					num5 = Random.Range(0, _transformationsData[_currentAttack]._attacksLeftFiles.Length);
				}
				_playedAttacks.Add(num5);
				OnResetCannons();
				OnNextLeft(num5);
				OnNextRight(num5);
			}
		}

		/// <summary>
		/// Replaces the left manager with a fixed super attack loaded from Resources. Its finish
		/// goes to OnSuperAttackEnded rather than OnStartAttacks, and that is how an ending phase
		/// moves on.
		/// </summary>
		private void OnNextSupperLeft()
		{
			if (_actionManagerLeft != null)
			{
				_actionManagerLeft.OnCancelAllActions();
				_actionManagerLeft.OnManagerReset();
			}
			_actionManagerLeft = EnemyActionManager.create();
			TextAsset textAsset = Resources.Load("enemies/boss03/03_boss3_tr1_superAttackL") as TextAsset;
			string text = textAsset.text;
			_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManagerLeft.OnActionFinished);
			_actionManagerLeft.ActionsList = _enemyActions;
			_actionManagerLeft.OnManagerStart();
			_actionManagerLeft.OnManagerFinished = OnSuperAttackEnded;
		}

		/// <summary>
		/// Right-side counterpart, used when STEP2 ends.
		/// </summary>
		private void OnNextSupperRight()
		{
			if (_actionManagerRight != null)
			{
				_actionManagerRight.OnCancelAllActions();
				_actionManagerRight.OnManagerReset();
			}
			_actionManagerRight = EnemyActionManager.create();
			TextAsset textAsset = Resources.Load("enemies/boss03/03_boss3_tr2_superAttackR") as TextAsset;
			string text = textAsset.text;
			_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManagerRight.OnActionFinished);
			_actionManagerRight.ActionsList = _enemyActions;
			_actionManagerRight.OnManagerStart();
			_actionManagerRight.OnManagerFinished = OnSuperAttackEnded;
		}

		/// <summary>
		/// Cancels and resets any previous left manager before creating a new one, so the old
		/// script stops before the new one starts; the new one loops back to OnStartAttacks.
		/// </summary>
		private void OnNextLeft(int attackNum)
		{
			if (_actionManagerLeft != null)
			{
				_actionManagerLeft.OnCancelAllActions();
				_actionManagerLeft.OnManagerReset();
			}
			_actionManagerLeft = EnemyActionManager.create();
			string text = _transformationsData[_currentAttack]._attacksLeftFiles[attackNum].text;
			_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManagerLeft.OnActionFinished);
			_actionManagerLeft.ActionsList = _enemyActions;
			_actionManagerLeft.OnManagerStart();
			_actionManagerLeft.OnManagerFinished = OnStartAttacks;
		}

		/// <summary>
		/// Same as OnNextLeft for the right side, reading _attacksRightFiles at the shared index.
		/// </summary>
		private void OnNextRight(int attackNum)
		{
			if (_actionManagerRight != null)
			{
				_actionManagerRight.OnCancelAllActions();
				_actionManagerRight.OnManagerReset();
			}
			_actionManagerRight = EnemyActionManager.create();
			string text = _transformationsData[_currentAttack]._attacksRightFiles[attackNum].text;
			_enemyActions = EnemyActionBuilder.BuildActionListFromJson(text, base.gameObject, _actionManagerRight.OnActionFinished);
			_actionManagerRight.ActionsList = _enemyActions;
			_actionManagerRight.OnManagerStart();
			_actionManagerRight.OnManagerFinished = OnStartAttacks;
		}

		private void OnEvent(ObdaRex.EventType evt)
		{
			if (evt.type == Globals.BOSS_03_OPEN_CORE)
			{
				OnOpenCore(evt.data);
			}
			if (evt.type == Globals.BOSS_03_RESET_CANNONS)
			{
				OnResetCannons();
			}
		}

		private void OnResetCannons()
		{
			for (int i = 0; i < _bossSideControllers.Length; i++)
			{
				_bossSideControllers[i].OnResetCannons();
			}
		}

		/// <summary>
		/// Data containing "top" in any letter case opens cores 0 and 1 and closes 2 and 3 behind
		/// shields. Any other data, including the empty string passed by OnSuperAttackEnded, opens
		/// 2 and 3 and greys out 0 and 1.
		/// </summary>
		private void OnOpenCore(string data)
		{
			if (data.ToLower().Contains("top"))
			{
				// An enabled core forwards each player hit to this controller's OnPlayerBullets.
				_bossCoreControllers[0].OnEnableCore(OnPlayerBullets);
				_bossCoreControllers[1].OnEnableCore(OnPlayerBullets);
				_bossSideControllers[0].OnDisableShield();
				_bossSideControllers[1].OnDisableShield();
				lifeBarControllers[0].transform.parent.gameObject.SetActive(true);
				lifeBarControllers[1].transform.parent.gameObject.SetActive(true);
				_bossCoreControllers[2].OnDisableCore();
				_bossCoreControllers[3].OnDisableCore();
				_bossSideControllers[2].OnShowShield();
				_bossSideControllers[3].OnShowShield();
			}
			else
			{
				_bossCoreControllers[2].OnEnableCore(OnPlayerBullets);
				_bossCoreControllers[3].OnEnableCore(OnPlayerBullets);
				_bossSideControllers[2].OnDisableShield();
				_bossSideControllers[3].OnDisableShield();
				_bossCoreControllers[0].OnCoreEnded();
				_bossCoreControllers[1].OnCoreEnded();
				lifeBarControllers[2].transform.parent.gameObject.SetActive(true);
				lifeBarControllers[3].transform.parent.gameObject.SetActive(true);
			}
		}

		public void OnUpdate(float dt)
		{
		}

		private void OnPlayerBullets()
		{
			// Hits count only in STEP1, STEP2 and STEP3, so hits during endings, waiting or the
			// pause before STEP3 are ignored. Each hit subtracts the player's current WeaponDamage
			// and redraws every bar.
			if (_bossStatus == BOSS03_STATUS.STEP1 || _bossStatus == BOSS03_STATUS.STEP2 || _bossStatus == BOSS03_STATUS.STEP3)
			{
				_transformationsData[_currentAttack]._currentShield -= PlayerWeaponManager.Instance.WeaponDamage;
				for (int i = 0; i < lifeBarControllers.Length; i++)
				{
					lifeBarControllers[i].UpdateBar(_transformationsData[_currentAttack]._currentShield);
				}
				// The test is strictly below zero. With a shield of 100 and damage 10, the tenth
				// hit leaves 0 and the eleventh leaves -10, which advances the phase. Each
				// transition moves the status out of STEP1/2/3, so only one of the following ifs
				// runs.
				if (_transformationsData[_currentAttack]._currentShield < 0f)
				{
					if (_bossStatus == BOSS03_STATUS.STEP1)
					{
						OnNextStepAfter1();
					}
					if (_bossStatus == BOSS03_STATUS.STEP2)
					{
						OnNextStepAfter2();
					}
					if (_bossStatus == BOSS03_STATUS.STEP3)
					{
						OnNextStepAfter3();
					}
				}
			}
		}

		/// <summary>
		/// Ends phase 0 by hiding the bars, cancelling both sides and refilling the same shield.
		/// The status must be ENDING_STEP1 before OnStartAttacks runs, so that it starts only a new
		/// right attack, leaving OnNextSupperLeft to put the super attack on the left.
		/// </summary>
		private void OnNextStepAfter1()
		{
			_bossSideControllers[3].OnDisableShield();
			for (int i = 0; i < lifeBarControllers.Length; i++)
			{
				lifeBarControllers[i].transform.parent.gameObject.SetActive(false);
			}
			_bossStatus = BOSS03_STATUS.ENDING_STEP1;
			_actionManagerLeft.OnCancelAllActions();
			_actionManagerRight.OnCancelAllActions();
			OnResetCannons();
			_transformationsData[_currentAttack]._currentShield = _transformationsData[_currentAttack]._shield;
			for (int j = 0; j < lifeBarControllers.Length; j++)
			{
				lifeBarControllers[j].UpdateBar(_transformationsData[_currentAttack]._currentShield);
			}
			_playedAttacks = new List<int>();
			OnStartAttacks();
			OnNextSupperLeft();
		}

		/// <summary>
		/// Ends phase 1 in mirror form: with status ENDING_STEP2, OnStartAttacks refreshes only the
		/// left manager, and OnNextSupperRight puts the super attack on the right.
		/// </summary>
		private void OnNextStepAfter2()
		{
			for (int i = 0; i < lifeBarControllers.Length; i++)
			{
				lifeBarControllers[i].transform.parent.gameObject.SetActive(false);
			}
			_bossStatus = BOSS03_STATUS.ENDING_STEP2;
			_actionManagerLeft.OnCancelAllActions();
			_actionManagerRight.OnCancelAllActions();
			OnResetCannons();
			_transformationsData[_currentAttack]._currentShield = _transformationsData[_currentAttack]._shield;
			for (int j = 0; j < lifeBarControllers.Length; j++)
			{
				lifeBarControllers[j].UpdateBar(_transformationsData[_currentAttack]._currentShield);
			}
			_playedAttacks = new List<int>();
			OnStartAttacks();
			OnNextSupperRight();
			_bossSideControllers[2].OnDisableShield();
		}

		private void OnNextStepAfter3()
		{
			// Setting ENDING stops further damage and attack scheduling. Sides 2 and 3 then
			// explode, and OnBossEnded follows after 2 seconds.
			_bossStatus = BOSS03_STATUS.ENDING;
			_actionManagerLeft.OnCancelAllActions();
			_actionManagerRight.OnCancelAllActions();
			OnResetCannons();
			for (int i = 0; i < lifeBarControllers.Length; i++)
			{
				lifeBarControllers[i].transform.parent.gameObject.SetActive(false);
			}
			_bossSideControllers[2].OnExplodeSide();
			_bossSideControllers[3].OnExplodeSide();
			StartCoroutine(new Timer(2f, autoRepeat: false, OnBossEnded).Start());
		}

		/// <summary>
		/// Runs when a super attack manager finishes. From ENDING_STEP1 it starts STEP2 on phase 1
		/// with bars 0 and 1 shown. From ENDING_STEP2 it explodes sides 0 and 1, swaps the open
		/// cores and waits 4 seconds before STEP3; the status stays ENDING_STEP2 in the meantime,
		/// so hits are ignored.
		/// </summary>
		private void OnSuperAttackEnded()
		{
			if (_bossStatus == BOSS03_STATUS.ENDING_STEP1)
			{
				lifeBarControllers[0].transform.parent.gameObject.SetActive(true);
				lifeBarControllers[1].transform.parent.gameObject.SetActive(true);
				_bossStatus = BOSS03_STATUS.STEP2;
				_actionManagerLeft.OnCancelAllActions();
				_actionManagerRight.OnCancelAllActions();
				OnResetCannons();
				// Moves to the next _transformationsData entry, and TotalLife is reset from it so
				// the bars scale to the new shield.
				_currentAttack++;
				_transformationsData[_currentAttack]._currentShield = _transformationsData[_currentAttack]._shield;
				for (int i = 0; i < lifeBarControllers.Length; i++)
				{
					lifeBarControllers[i].TotalLife = _transformationsData[_currentAttack]._currentShield;
				}
				_playedAttacks = new List<int>();
				OnStartAttacks();
			}
			else if (_bossStatus == BOSS03_STATUS.ENDING_STEP2)
			{
				_bossSideControllers[0].OnExplodeSide();
				_bossSideControllers[1].OnExplodeSide();
				_actionManagerLeft.OnCancelAllActions();
				_actionManagerRight.OnCancelAllActions();
				OnResetCannons();
				OnOpenCore(string.Empty);
				StartCoroutine(new Timer(4f, autoRepeat: false, OnStartStep3).Start());
			}
		}

		private void OnStartStep3()
		{
			_bossStatus = BOSS03_STATUS.STEP3;
			// _currentAttack is 1 after STEP2, so this moves to entry 2.
			_currentAttack++;
			_transformationsData[_currentAttack]._currentShield = _transformationsData[_currentAttack]._shield;
			for (int i = 0; i < lifeBarControllers.Length; i++)
			{
				lifeBarControllers[i].TotalLife = _transformationsData[_currentAttack]._currentShield;
			}
			_playedAttacks = new List<int>();
			OnStartAttacks();
		}

		private void OnBossEnded()
		{
			// Each core's parent is hidden with its own big explosion, camera shake and sound.
			// After the loop, PLAYER_KILL_END_LEVEL_ENEMY is raised with empty data.
			for (int i = 0; i < _bossCoreControllers.Length; i++)
			{
				_bossCoreControllers[i].transform.parent.gameObject.SetActive(false);
				CameraManager.Instance.AddBEnemyExplosionShake();
				DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
				ExplosionsManager.Instance.AddBossExplosion(_bossCoreControllers[i].transform.parent.position, Quaternion.identity);
			}
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY, string.Empty));
		}
	}
}
