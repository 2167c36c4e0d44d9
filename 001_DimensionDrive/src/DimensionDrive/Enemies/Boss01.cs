/*
 * Runs one side of a two-sided boss. Each side's Boss01Controller reads a text resource of
 * brace-delimited steps, turns the steps into EnemyAction objects grouped by step number, and
 * hands them to its own EnemyActionManager. The master side creates the Boss01Data and gives the
 * same instance to the other side, so life, state and the destroyed-side count are shared. A
 * collider tagged Colliders wakes both managers, and inner ring hits drain the shared life. Once
 * life drops below zero, each side's Update tears that side down, while player death and restart
 * events cancel actions, reset moved parts and rerun initialisation.
 */
using System.Collections.Generic;
using UnityEngine;
using ObdaRex;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Audio;
using DimensionDrive.Cameras;
using DimensionDrive.Enemies;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Enemies.EnemyActions.Data;
using UnityEngine.UI;

namespace DimensionDrive.Enemies {
	/// <summary>
	/// Holds the setup, hit handling and script parsing used by both sides. OnInitializeBase must
	/// run before LoadBossConf, because it creates the actionsList and actionManager that parsing
	/// fills.
	/// </summary>
	public class Boss01Base : TAGameObject {
		
		#region UNITY_C#_VARIABLES
		/// <summary>
		/// The paired side, whose Boss01Controller is looked up again on every initialisation.
		/// </summary>
		[SerializeField]
		protected GameObject otherSide;
		/// <summary>
		/// Only the master side creates Boss01Data; the other side gets its data only through
		/// SetSideDataRef.
		/// </summary>
		[SerializeField]
		protected bool isMasterSide;
		[SerializeField]
		protected GameObject artObject;

		//BOSS WEAPONS

		[SerializeField]
		protected GameObject CentralCannon ;
		[SerializeField]
		protected GameObject regCannon;

		[SerializeField]
		protected GameObject ringGameObject;
		[SerializeField]
		protected Image LifeBar;

		/// <summary>
		/// Resources path of the TextAsset holding the step script that LoadBossConf parses.
		/// </summary>
		[SerializeField]
		private string         confFileName=string.Empty;
		/// <summary>
		/// Each of these transforms gets a thin laser fired from it on initialisation.
		/// </summary>
		[SerializeField]
		protected GameObject[] lasersCannons;
		/// <summary>
		/// Its hit callback is pointed at OnPlayerWeapons, the only code here that lowers life.
		/// </summary>
		[SerializeField]
		private Boss01InnerRingTrigger InnerTriggerController;
		/// <summary>
		/// Passed as WeaponsNames to both simple fire actions.
		/// </summary>
		[SerializeField]
		private string[] centralCannonNames;
		#endregion
		
		#region VARIABLES
		/// <summary>
		/// Shared with the other side; not to be confused with the local string named data inside
		/// LoadBossConf.
		/// </summary>
		protected Boss01Data data;
		/// <summary>
		/// Actions collected for the step now being parsed; GetStep stores the list and starts a
		/// new one when the step number changes.
		/// </summary>
		protected List<EnemyAction> tmpStepActions;
		protected EnemyActionManager                              actionManager;
		/// <summary>
		/// Only ever receives actionsList, as its single entry, in LoadBossConf.
		/// </summary>
		protected List<Dictionary<int, List<EnemyAction>>> enemyActions;
		/// <summary>
		/// Maps a step number to that step's actions; this same dictionary is handed to
		/// actionManager.
		/// </summary>
		protected Dictionary<int, List<EnemyAction>> actionsList;
		#endregion
		
		#region INITIALIZE
		
		/// <summary>
		/// Called by the master side so both sides read and write one Boss01Data.
		/// </summary>
		public void SetSideDataRef(Boss01Data _bossData)
		{
			data = _bossData;
		}
		#endregion
		/// <summary>
		/// Called from Boss01controller
		/// </summary>
		protected void OnInitializeBase()
		{
			// A fresh dictionary on each initialisation keeps LoadBossConf from re-adding step
			// keys that already exist, which Dictionary.Add would reject.
			actionsList    = new Dictionary<int, List<EnemyAction>>();
			actionManager  =  EnemyActionManager.create();
			InnerTriggerController.onInnerRingImpact = OnPlayerWeapons;
			// Uses otherSideControl, which OnIniTialize assigns before calling here.
			OnInitializeOuterRing();
			meshFlashControllers = gameObject.GetComponentsInChildren<MeshFlashController>();

		}
		
		/// <summary>
		/// Wakes the boss only while the shared state is SLEEPING, starting this side's manager and
		/// the other side's. Because the state is shared, the other side's own trigger does nothing
		/// afterwards.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{		
			if(other.tag.Equals("Colliders")&& data.state == Boss01Data.BOSS01_STATES.SLEEPING)
			{
				data.state                 = Boss01Data.BOSS01_STATES.ACTIVE;
				
				actionManager                      .OnManagerStart();
				otherSideControl.actionManager.OnManagerStart();
			}
		}

		/// <summary>
		/// Flashes every MeshFlashController under this side, then subtracts the current player
		/// weapon damage from the shared life.
		/// </summary>
		private void OnPlayerWeapons()
		{
			for (int i = 0; i < meshFlashControllers.Length; i++) {
				meshFlashControllers[i].OnStartFlash(); 
			}
			data.bossLife-= PlayerWeaponManager.Instance.WeaponDamage;
			OnCheckHealth();
		}
		
		private void OnCheckHealth()
		{			
			// The test is strictly below zero: with 1000 life and 10 damage, the 100th hit leaves
			// 0 and the boss survives until the 101st. Update then performs the teardown.
			if(data.bossLife<0)
			{
				data.state = Boss01Data.BOSS01_STATES.WAIT_TO_BE_DESTROYED;
			} 	
		}
		
		#region BOSS_FLASH
		/// <summary>
		/// Flash controller of this side's outer ring, initialised in OnInitializeOuterRing.
		/// </summary>
		private MeshFlashController meshController;
		protected Boss01Controller otherSideControl;
		/// <summary>
		/// Every flash controller under this side, flashed together on an inner ring hit.
		/// </summary>
		private MeshFlashController[] meshFlashControllers;
		#endregion

		private void OnInitializeOuterRing()
		{
			// A hit on this side's outer ring calls the other side's OnOuterRingImpact, so the
			// flash plays on the other side's ring.
			ringGameObject.GetComponent<Boss01OutRingTrigger>().onOuterRingImpact = otherSideControl.OnOuterRingImpact;
			meshController = ringGameObject.GetComponentInChildren<MeshFlashController>();
			meshController.Initialize();
		}
		
		public void OnOuterRingImpact()
		{
			meshController.OnStartFlash();
		}
		
		#region BOSS_FILE_LOAD
		
		/// <summary>
		/// Parses the step script into actionsList. The text is cut from the first [ up to, but not
		/// including, the last ]. Each pass then takes the text from the first { through the first
		/// } as one step, dispatches it by keyword, and drops everything through that }. A step
		/// containing no known keyword is skipped.
		/// </summary>
		protected void LoadBossConf(System.Action _onFinishActions)
		{
			enemyActions = new List<Dictionary<int, List<EnemyAction>>>();
			int stepNum = 0;
			TextAsset txtAsset= Resources.Load(confFileName) as TextAsset;
			string data = txtAsset.text;
			data = data.Substring(data.IndexOf("["), data.LastIndexOf("]")-data.IndexOf("["));
			stepNum = 0;
			tmpStepActions = new List<EnemyAction>();
			// The loop ends once no } remains after the start of the remaining text.
			while (data.LastIndexOf("}") > 0)
			{
				string stepData = data.Substring(data.IndexOf("{"), data.IndexOf("}")-data.IndexOf("{")+1);
				
				// Order matters here: Contains searches the whole step text, values included, and
				// only the first matching keyword is used.
				if(stepData.Contains("Wait")){OnAddWaitAction(stepData, ref stepNum);}
				else if(stepData.Contains("MoveTo")){OnAddMoveToActio(stepData, ref stepNum);}
				else if(stepData.Contains("Rotate")){OnAddRotateAction(stepData, ref stepNum);}
				else if(stepData.Contains("Rot_To")){OnAddRotateToAction(stepData, ref stepNum);}
				else if(stepData.Contains("FireSimple")){OnAddFireSimple(stepData, ref stepNum);}
				else if(stepData.Contains("FireSlow")){OnAddFireSimpleSlow(stepData, ref stepNum);}
				else if(stepData.Contains("GoTo")){OnAddGoToAction(stepData, ref stepNum);}
				else if(stepData.Contains("BigLaser")){OnAddBigLaser(stepData, ref stepNum);}
				else if(stepData.Contains("OpenCore")){OnOpenCore(stepData, ref stepNum);}
				else if(stepData.Contains("CloseCore")){OnCloseCore(stepData, ref stepNum);}
				else if(stepData.Contains("OpenOuter")){OnOpenOuter(stepData, ref stepNum);}
				else if(stepData.Contains("CloseOuter")){OnCloseOuter(stepData, ref stepNum);}

				 data = data.Substring(data.IndexOf("}")+1);		
			}
			// GetStep never stores the last group, so it is added here under the final step
			// number. For steps 0, 0, 1, 2 the result is {0: [a, b], 1: [c], 2: [d]}.
			actionsList.Add(stepNum, tmpStepActions);
			enemyActions.Add(actionsList);
			actionManager.OnManagerFinished = _onFinishActions;
			actionManager.ActionsList       = actionsList;
			// Every action then gets the manager's finish callback, which overwrites what the
			// builders set, including the null given in OnAddFireSimple. Any action without a
			// target is given the parent object.
			foreach (Dictionary<int, List<EnemyAction>> actions in enemyActions)
			{
				foreach (KeyValuePair<int, List<EnemyAction>> _action in actions)
				{
					foreach (EnemyAction action in _action.Value)				
					{
						action.OnFinish = actionManager.OnActionFinished;
						if(action.ActionObject==null)
						{
							action.ActionObject = transform.parent.gameObject;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reads only time and stepNum from the step, then moves the four outer ring pieces to (±5,
		/// 0, ±5) with easeInOutBack, all within that step's group.
		/// </summary>
		private void OnCloseOuter(string _stepData, ref int _stepNum)
		{
			WaitData waitData = EnemyActionDataLoader.LoadStep<WaitData>(_stepData);
			MoveToActionData moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = -5,
				y       = 0,
				z       = 5,
				objName = "OuterRingLeft1",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			// Only the first of the four GetStep calls can split a group; the later ones see the
			// same step number and return it unchanged.
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = -5,
				y       = 0,
				z       = -5,
				objName = "OuterRingLeft2",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 5,
				y       = 0,
				z       = 5,
				objName = "OuterRingRight1",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 5,
				y       = 0,
				z       = -5,
				objName = "OuterRingRight2",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
		}
		
		/// <summary>
		/// Moves the same four pieces as OnCloseOuter, but out to (±70, 0, ±70).
		/// </summary>
		private void OnOpenOuter(string _stepData, ref int _stepNum)
		{
			WaitData waitData = EnemyActionDataLoader.LoadStep<WaitData>(_stepData);
			MoveToActionData moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = -70,
				y       = 0,
				z       = 70,
				objName = "OuterRingLeft1",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = -70,
				y       = 0,
				z       = -70,
				objName = "OuterRingLeft2",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 70,
				y       = 0,
				z       = 70,
				objName = "OuterRingRight1",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 70,
				y       = 0,
				z       = -70,
				objName = "OuterRingRight2",
				stepNum = waitData.stepNum,
				ease    = "easeInOutBack"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			
		}
		
		/// <summary>
		/// Moves the Left and Right children of the parent to x = -10 and x = 10 with
		/// easeInOutElastic, within one step group.
		/// </summary>
		private void OnOpenCore(string _stepData, ref int _stepNum)
		{
			
			WaitData waitData = EnemyActionDataLoader.LoadStep<WaitData>(_stepData);
			MoveToActionData moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = -10,
				y       = 0,
				z       = 0,
				objName = "Left",
				stepNum = waitData.stepNum,
				ease    = "easeInOutElastic"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 10,
				y       = 0,
				z       = 0,
				objName = "Right",
				stepNum = waitData.stepNum,
				ease    = "easeInOutElastic"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
		}
		
		/// <summary>
		/// Moves Left and Right back to x = 0.01 within one step group.
		/// </summary>
		private void OnCloseCore(string _stepData, ref int _stepNum)
		{	
			WaitData waitData = EnemyActionDataLoader.LoadStep<WaitData>(_stepData);
			MoveToActionData moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 0.01f,
				y       = 0,
				z       = 0,
				objName = "Left",
				stepNum = waitData.stepNum,
				ease    = "easeInOutElastic"
			};
			_stepNum = GetStep(_stepNum, moveToData.stepNum);

			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
			moveToData = new MoveToActionData
			{
				time    = waitData.time,
				x       = 0.01f,
				y       = 0,
				z       = 0,
				objName = "Right",
				stepNum = waitData.stepNum,
				ease    = "easeInOutElastic"
			};
			
			moveToData.stepNum = waitData.stepNum;
			_stepNum = GetStep(_stepNum, moveToData.stepNum);

			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,moveToData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,moveToData.objName),actionManager.OnActionFinished));
		}
		
		private void OnAddWaitAction(string _stepData, ref int _stepNum)
		{
			WaitData waitData = EnemyActionDataLoader.LoadStep<WaitData>(_stepData);
			_stepNum = GetStep(_stepNum, waitData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddWaitAction(waitData, actionManager.OnActionFinished));
		}
		
		/// <summary>
		/// Always moves the parent object; unlike the rotate steps, the step's objName is not
		/// consulted.
		/// </summary>
		private void OnAddMoveToActio(string _stepData, ref int _stepNum)
		{
			MoveToActionData moveToData = EnemyActionDataLoader.LoadStep<MoveToActionData>(_stepData);
			_stepNum = GetStep(_stepNum, moveToData.stepNum);
			GameObject _scrollObject =  transform.parent.gameObject;
			System.Action _onActionComplete = actionManager.OnActionFinished;
			tmpStepActions.Add(EnemyActionBuilder.OnAddMoveToAction(moveToData,_scrollObject ,_onActionComplete));
		}
		
		/// <summary>
		/// Rotates the named child of the parent, or the parent itself when objName is empty.
		/// </summary>
		private void OnAddRotateAction(string _stepData, ref int _stepNum)
		{
			RotateData rotateData = EnemyActionDataLoader.LoadStep<RotateData>(_stepData);
			_stepNum = GetStep(_stepNum, rotateData.stepNum);
			GameObject _scrollObject =  transform.parent.gameObject;
			System.Action _onActionComplete = actionManager.OnActionFinished;
			tmpStepActions.Add(EnemyActionBuilder.OnAddRotateAction(rotateData,rotateData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,rotateData.objName),actionManager.OnActionFinished));
		}

		private void OnAddRotateToAction(string _stepData, ref int _stepNum)
		{	
			RotateToData rotateData = EnemyActionDataLoader.LoadStep<RotateToData>(_stepData);
			_stepNum = GetStep(_stepNum, rotateData.stepNum);
			tmpStepActions.Add(EnemyActionBuilder.OnAddRotateToAction(rotateData,rotateData.objName.Equals(string.Empty)?transform.parent.gameObject: Utils.getChildGameObject(transform.parent.gameObject,rotateData.objName),actionManager.OnActionFinished));
		}
		
		/// <summary>
		/// Overrides the weapon type string with SlowBullet0 and fires from regCannon.
		/// </summary>
		private void OnAddFireSimpleSlow(string _stepData, ref int _stepNum)
		{	
			FireSimple fireData = EnemyActionDataLoader.LoadStep<FireSimple>(_stepData);
			_stepNum = GetStep(_stepNum, fireData.stepNum);
			fireData.weaponType = "SlowBullet0";
			tmpStepActions.Add(new EnemyFireAction(fireData){ActionObject = regCannon, OnFinish = actionManager.OnActionFinished, WeaponsNames=centralCannonNames});
		}
		
		/// <summary>
		/// Fires SimpleBullet0 from regCannon; the null OnFinish is replaced by the loop at the end
		/// of LoadBossConf.
		/// </summary>
		private void OnAddFireSimple(string _stepData, ref int _stepNum)
		{	
			FireSimple fireData = EnemyActionDataLoader.LoadStep<FireSimple>(_stepData);
			_stepNum = GetStep(_stepNum, fireData.stepNum);
			tmpStepActions.Add(new EnemyFireAction(fireData){WeaponType = EnemyWeaponsManager.EnemyWeapons.SimpleBullet0, ActionObject = regCannon, OnFinish = null, WeaponsNames=centralCannonNames});
		}
		
		/// <summary>
		/// Built without a target, so the end of LoadBossConf assigns it the parent object.
		/// </summary>
		private void OnAddGoToAction(string _stepData, ref int _stepNum)
		{	
			GoToData goToData = EnemyActionDataLoader.LoadStep<GoToData>(_stepData);
			_stepNum = GetStep(_stepNum, goToData.stepNum);
			tmpStepActions.Add(new EnemyGoToAction(goToData));
		}

		/// <summary>
		/// Fires a wide laser from CentralCannon; its target and finish callback come from the end
		/// of LoadBossConf.
		/// </summary>
		private void OnAddBigLaser(string _stepData, ref int _stepNum)
		{	
			FireBigLaser fireData = EnemyActionDataLoader.LoadStep<FireBigLaser>(_stepData);
			_stepNum = GetStep(_stepNum, fireData.stepNum);
			EnemyFireLaserAction action = new EnemyFireLaserAction(fireData);
			action.AddCannon(CentralCannon);
			
			action.SetLaserType(EnemyWeaponsManager.EnemyWeapons.LaserWide);
			tmpStepActions.Add(action);
		}
		
		/// <summary>
		/// Closes the current group when the step number changes: the collected list is stored
		/// under _currentStep and a new list is started. Step numbers must arrive in runs; the
		/// sequence 0, 1, 0 adds key 0 twice, and Dictionary.Add throws ArgumentException. If the
		/// first step is not 0, an empty list is stored under 0.
		/// </summary>
		protected int GetStep(int _currentStep, int _actionStep){
			int retVal = _currentStep;
			if(_currentStep != _actionStep)
			{
				actionsList.Add(_currentStep, tmpStepActions);
				retVal = _actionStep;
				tmpStepActions = new List<EnemyAction>();
			}
			return retVal;
		}
		
		#endregion
	}
	
	/// <summary>
	/// Adds lifecycle, event handling and teardown on top of Boss01Base; each side has one
	/// instance.
	/// </summary>
	public class Boss01Controller : Boss01Base {

		/// <summary>
		/// Parts moved by actions. Their starting local position and world rotation are recorded in
		/// Awake and restored on teardown.
		/// </summary>
		[SerializeField]
		private GameObject[] objectsToReset;
		private List<Vector3> initialPositions;
		private List<Quaternion> initialRotations;
		private Vector3 initialPosition;
		private Quaternion initialRotation;
		private void Awake(){
			myTransform = transform;
			initialPositions = new List<Vector3>();
			initialRotations = new List<Quaternion>();
			for (int i = 0; i < objectsToReset.Length; i++) {
				initialPositions.Add(objectsToReset[i].transform.localPosition);
				initialRotations.Add(objectsToReset[i].transform.rotation);
			}
		}
		
		/// <summary>
		/// Registers for death, respawn and restart events, creates the thin-laser helper that
		/// OnIniTialize reuses, then initialises.
		/// </summary>
		private void Start () {
			EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, this.OnEvent);
			EventManager.Instance.AddEventListener(Globals.JUMP_TO_RESPAWN, this.OnEvent);
			EventManager.Instance.AddEventListener(Globals.END_ANIMATION_RESPAWN, this.OnEvent);
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, this.OnEvent);
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, this.OnEvent);
			lasersTransforms = new List<Transform>();
			fireLaser = new EnemyWeapons.FireLaser(EnemyWeaponsManager.EnemyWeapons.LaserThin0);
			OnIniTialize();
		}

		EnemyWeapons.FireLaser fireLaser;
		List<Transform> lasersTransforms;

		/// <summary>
		/// PLAYER_DIED only halts the manager. JUMP_TO_RESPAWN clears the boss.
		/// END_ANIMATION_RESPAWN rebuilds it through a Timer coroutine given 0.5f. A restart does
		/// all three, with 1f.
		/// </summary>
		private void OnEvent(ObdaRex.EventType _evt)
		{
			if(_evt.type == Globals.PLAYER_DIED)
			{
				this.actionManager.DisableEnemyManager();
			}
			else if(_evt.type == Globals.JUMP_TO_RESPAWN)
			{
				this.OnPlayerDied();
			}
			else if(_evt.type == Globals.END_ANIMATION_RESPAWN)
			{
				StartCoroutine(new Timer(0.5f,false,OnIniTialize).Start());
			}
			else if(_evt.type == Globals.PLAYER_RESTART_LEVEL || _evt.type == Globals.PLAYER_RESTART_LEVEL_DIED)
			{
				this.actionManager.OnCancelAllActions(0);
				this.actionManager.DisableEnemyManager();
				this.OnPlayerDied();
				// Also drops any pending rebuild timer, so only the timer started next calls
				// OnIniTialize.
				StopAllCoroutines();
				StartCoroutine(new Timer(1f,false,OnIniTialize).Start());
			}
		}

		/// <summary>
		/// Rebuilds this side from scratch. otherSideControl must be set before OnInitializeBase,
		/// which wires the outer ring to it. A new Boss01Data from the master resets state to
		/// SLEEPING and sidesDestroyed to 0 for both sides.
		/// </summary>
		private void OnIniTialize()
		{
			lasersTransforms = new List<Transform>();
			otherSideControl = otherSide.GetComponent<Boss01Controller>();
			if(isMasterSide)
			{
				data = new Boss01Data();
				// Level 20 halves the life: 1000 becomes 500, and the total becomes 500 too, so
				// the life bar still starts full.
				if(GameCore.Instance.CurrentLevel == 20)
				{
					data.bossLife = data.bossLife / 2;
					data.totalBossLife = data.bossLife;
				}
				data.state = Boss01Data.BOSS01_STATES.SLEEPING;
				otherSideControl.SetSideDataRef(data);
			}
			artObject.SetActive(true);
			OnInitializeBase();
			// Fills the actionsList and actionManager that OnInitializeBase just created.
			LoadBossConf(OnFinishActions);
			// The returned transforms are kept so teardown can despawn these lasers.
			for (int i = 0; i < lasersCannons.Length; i++) {
				lasersTransforms.Add(fireLaser.Fire(lasersCannons[i].transform));
			}
			artObject.SetActive(true);
		}
		
		private void Update () {
			if(data.state == Boss01Data.BOSS01_STATES.ACTIVE)
			{
				// The fraction of life left; for example, 250 of 1000 gives 0.25.
				LifeBar.fillAmount      = data.bossLife/data.totalBossLife;
			}
			else if(data.state == Boss01Data.BOSS01_STATES.WAIT_TO_BE_DESTROYED)
			{
				// With both sides updating, each side runs this block once. The first side raises
				// sidesDestroyed to 1; the second raises it to 2 and sets DESTROYED, which stops
				// the block on later frames.
				for (int i = 0; i < lasersTransforms.Count; i++) {
					EnemyWeaponsManager.Instance.DespawnEnemyWeapon(lasersTransforms[i], EnemyWeaponsManager.EnemyWeapons.LaserThin0);
				}
				DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Boss);
				EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY,""));
				ExplosionsManager.Instance.AddBossExplosion(this.transform.position, transform.rotation);
				CameraManager.Instance.AddBEnemyExplosionShake();
				data.sidesDestroyed++;
				actionManager.OnCancelAllActions(0);
				artObject.SetActive(false);
				// Restores moved parts so a rebuilt boss starts from its recorded pose.
				for (int i = 0; i < objectsToReset.Length; i++) {
					objectsToReset[i].transform.localPosition = initialPositions[i];
					objectsToReset[i].transform.rotation = initialRotations[i];
				}
				if(data.sidesDestroyed==2)
				{
					data.state = Boss01Data.BOSS01_STATES.DESTROYED;
				}
			}			
		}

		/// <summary>
		/// Sets DESTROYED, so Update neither shows life nor runs the teardown, then cancels
		/// actions, despawns thin lasers, hides the art and restores recorded poses. Unlike the
		/// teardown, it raises no kill event and leaves sidesDestroyed unchanged.
		/// </summary>
		private void OnPlayerDied()
		{
			
			data.state = Boss01Data.BOSS01_STATES.DESTROYED;
			actionManager.OnCancelAllActions(0);
			for (int i = 0; i < lasersTransforms.Count; i++) {
				EnemyWeaponsManager.Instance.DespawnEnemyWeapon(lasersTransforms[i], EnemyWeaponsManager.EnemyWeapons.LaserThin0);
			}
			artObject.SetActive(false);
			for (int i = 0; i < objectsToReset.Length; i++) {
				objectsToReset[i].transform.localPosition = initialPositions[i];
				objectsToReset[i].transform.rotation = initialRotations[i];
			}
		}
		/// <summary>
		/// Given to the manager as OnManagerFinished; it does nothing.
		/// </summary>
		private void OnFinishActions()
		{
		}
	}
}
