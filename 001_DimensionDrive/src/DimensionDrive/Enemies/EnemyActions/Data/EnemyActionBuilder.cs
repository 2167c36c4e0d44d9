/*
 * Turns a text of step objects into a dictionary that maps each step number to the enemy actions
 * run in that step. The two BuildActionListFromJson overloads store the acting GameObject and the
 * finish callback in static fields. BuildActions then cuts the text one brace-delimited object at
 * a time and picks a factory by substring. Each factory loads its typed data with
 * EnemyActionDataLoader.LoadStep, chooses the root or a named child as the acting object, and sets
 * OnFinish from the shared callback. Because that state is static, a direct BuildActions call uses
 * whatever object and callback the last build set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ObdaRex;
using DimensionDrive.Enemies.Actions;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	public static class EnemyActionBuilder
	{

		/// <summary>
		/// Root object of the enemy being built. Factories use it as the acting object or search
		/// its children by name. Every build shares it until the next entry point overwrites it.
		/// </summary>
		static public GameObject go;
		/// <summary>
		/// Callback given to each built action's OnFinish, except where a public overload receives
		/// its own callback.
		/// </summary>
		static public Action onActionFinished;

		/// <summary>
		/// Builds the action list from json data.
		/// </summary>
		/// <returns>The action list from json.</returns>
		/// <param name="_jsonData">Json data.</param>
		/// <param name="_go">Go.</param>
		public static Dictionary<int,List<EnemyAction>> BuildActionListFromJson(string _jsonData,GameObject _go, Action _onActionFinished){
            go = _go;
            onActionFinished = _onActionFinished;

            return BuildActions(_jsonData);
		}

		/// <summary>
		/// Takes the object from the enemy control and routes every action's finish to its action
		/// manager's OnActionFinished.
		/// </summary>
		public static Dictionary<int, List<EnemyAction>> BuildActionListFromJson(string jsonData, EnemyControlBase _enemyControl)
		{
			go = _enemyControl.gameObject;
			onActionFinished = _enemyControl.actionManager.OnActionFinished;

			return BuildActions(jsonData);
		}

		/// <summary>
		/// Actions with equal stepNum that follow each other share one list, and a new stepNum
		/// closes the current list under the previous number. Example: steps numbered 1, 1, 2 give
		/// {1: [a, b], 2: [c]}. A number that comes back after another, as in 1, 2, 1, reaches
		/// Dictionary.Add a second time, which throws ArgumentException. Empty input skips the loop
		/// and gives an empty dictionary.
		/// </summary>
		public static Dictionary<int,List<EnemyAction>> BuildActions(string jsonData){
            Dictionary<int, List<EnemyAction>> actions = new Dictionary<int, List<EnemyAction>>();
            List<EnemyAction> arrayStepActions = new List<EnemyAction>();
          
			EnemyAction newAction = null;
			// Runs while a closing brace remains past the first character; each pass consumes one
			// object from the front of the text.
			while(jsonData.LastIndexOf("}")>0){
                // The step runs from the first opening brace to the first closing brace. A step's
                // text therefore can hold no nested object, because the first inner closing brace
                // would end it.
                string step = jsonData.Substring(jsonData.IndexOf("{"), (jsonData.IndexOf("}") - jsonData.IndexOf("{") + 1));

                // Checks run in this order, and the first name found anywhere in the step text,
                // field values included, wins. A step with no match yields null and is skipped.
                // Example: a MoveTo step whose text also holds "Wait" becomes a wait action.
                if (step.Contains("Wait"))
                {
                    newAction = OnAddWaitAction(step);
                }
                else if (step.Contains("MoveTo"))
                {

                    newAction = OnAddMoveToAction(step);
                }
                else if (step.Contains("Rotate"))
                {
                    newAction = OnAddRotateAction(step);
                }
                else if (step.Contains("Rot_To"))
                {
                    newAction = OnAddRotateToAction(step);

                }
                else if (step.Contains("FireSimple"))
                {
                    newAction = OnAddFireSimple(step);
                }
                else if (step.Contains("FireSlow"))
                {
                    newAction = OnAddFireSimpleSlow(step);
                }
                else if (step.Contains("GoTo"))
                {
                    newAction = OnAddGoToAction(step);
                }
                else if (step.Contains("BigLaser"))
                {
                    newAction = OnAddBigLaser(step);
                }
                else if (step.Contains("DisplaceTo"))
                {
                    newAction = OnAddDisplaceTo(step);
                }
                else if (step.Contains("FireLaser"))
                {
                    newAction = OnAddLaser(step);
                }
                else if (step.Contains("FireBL"))
                {
                    newAction = OnAddLaserBL(step);
                }
                else if (step.Contains("PlayAnim"))
                {

                    newAction = OnAddPlayAnim(step);
                }
                else if (step.Contains("PlayGivenAnim"))
                {
                    // Given-animation steps use the same factory and PlayAnimData as plain
                    // PlayAnim steps.
                    newAction = OnAddPlayAnim(step);
                }
                else if (step.Contains("MoveLTCurve"))
                {
                    newAction = OnAddMoveLTCurve(step);
                }
                else if (step.Contains("FollowPlayer"))
                {
                    newAction = OnAddFolowPlayer(step);
                }
                else if (step.Contains("Die"))
                {
                    newAction = OnAddEnemyDie(step);
                }
                else if (step.Contains("AimPlayer"))
                {
                    newAction = OnAddAimToPlayer(step);
                }
                else if (step.Contains("EnableObject"))
                {
                    newAction = OnAddEnableAction(step);
                }
                else if (step.Contains("Banking"))
                {
                    newAction = OnAddBankingAction(step);
                }
                else if (step.Contains("AimTo"))
                {
                    newAction = OnAddAimTo(step);
                }
                else if (step.Contains("RaiseEvent"))
                {
                    newAction = OnAddRaiseEvent(step);
                }
                else if (step.Contains("ScreenShake"))
                {
                    newAction = OnAddScreenShake(step);
                }

                if (newAction != null)
                {
                    if (arrayStepActions.Count == 0)
                    {
                        arrayStepActions.Add(newAction);
                    }
                    else if (arrayStepActions[arrayStepActions.Count - 1].data.stepNum == newAction.data.stepNum)
                    {
                        arrayStepActions.Add(newAction);
                    }
                    else
                    {
                        // Closes the group under the number of its last action, which all its
                        // actions share.
                        actions.Add(arrayStepActions[arrayStepActions.Count - 1].data.stepNum, arrayStepActions);
                        arrayStepActions = new List<EnemyAction>();
                        arrayStepActions.Add(newAction);
                    }
                }

                // Drops everything through the consumed closing brace so the next pass sees the
                // next object.
                jsonData = jsonData.Substring(jsonData.IndexOf("}") + 1);
                // Reset so that a following unmatched step does not re-add this action.
                newAction = null;        
            }

            // The last group is stored only here, after the loop ends.
            if(arrayStepActions.Count>0)
                actions.Add(arrayStepActions[arrayStepActions.Count - 1].data.stepNum, arrayStepActions);

            return actions;
		}


		//---ACTIONS

		static EnemyAction OnAddMoveLTCurve(string _stepData){
			// The acting object is the root when objName is empty, otherwise the child that
			// getChildGameObject finds by that name; most factories below follow the same rule.
			// Displacement is always on for curve moves built here.
			MoveToLTActionData mltD = EnemyActionDataLoader.LoadStep<MoveToLTActionData>(_stepData);
			return new EnemyMoveLTCurve(mltD){
				OnFinish = onActionFinished,
				ActionObject =( mltD.objName.Equals(string.Empty) ? go: go.getChildGameObject(mltD.objName)),
				Speed = mltD.speed,
				OrientedToPath = mltD.orientedToPath,
				UsingDisplacement = true
			};
		}

		static EnemyAction OnAddPlayAnim(string _stepData){
			PlayAnimData pad = EnemyActionDataLoader.LoadStep<PlayAnimData> (_stepData);
			return new EnemyPlayAnim(pad){
				ActionObject = pad.objName.Equals(string.Empty)? go: go.getChildGameObject(pad.objName),
				OnFinish = onActionFinished
			};
		}

		/// <summary>
		/// Adds one cannon: the root when cannonName is empty, otherwise the named child.
		/// </summary>
		static EnemyAction OnAddLaser(string _stepData){
			FireLaserData fld = EnemyActionDataLoader.LoadStep<FireLaserData> (_stepData);
			EnemyFireLaserAction efl = new EnemyFireLaserAction (fld) { OnFinish = onActionFinished };
			efl.AddCannon( fld.cannonName.Equals(string.Empty)? go: go.getChildGameObject(fld.cannonName));

			return efl;
		}

		/// <summary>
		/// Same construction as OnAddLaser, fed with the FireBL step's data type.
		/// </summary>
		static EnemyAction OnAddLaserBL(string _stepData){
			FireLaserBLData fld = EnemyActionDataLoader.LoadStep<FireLaserBLData> (_stepData);
			EnemyFireLaserAction efl = new EnemyFireLaserAction (fld) { OnFinish = onActionFinished };
			efl.AddCannon( fld.cannonName.Equals(string.Empty)? go: go.getChildGameObject(fld.cannonName));

			return efl;
		}

		/// <summary>
		/// Loads wait data and delegates to the overload below with the shared callback.
		/// </summary>
		public static EnemyAction OnAddWaitAction(string _stepData){
			WaitData wd = EnemyActionDataLoader.LoadStep<WaitData> (_stepData);

			return OnAddWaitAction (wd, onActionFinished);
		}

		/// <summary>
		/// Searches the root and all its descendants, including inactive ones because
		/// GetComponentsInChildren is passed true. It takes the first object whose name equals
		/// objName, and with no match the acting object is null. An empty objName makes the root
		/// the acting object.
		/// </summary>
		public static EnemyAction OnAddEnableAction(string _stepData){
			EnableObjectData eod = EnemyActionDataLoader.LoadStep<EnableObjectData> (_stepData);

            
            var t1 = go.transform.GetComponentsInChildren<Transform>(true);
            GameObject actionObj = null;
            for (int i = 0; i < t1.Length; i++)
            {
                if (t1[i].name == eod.objName)
                {
                    actionObj = t1[i].gameObject;
                    break;
                }
            }


            EnableObjectAction eoa = new EnableObjectAction(eod) { OnFinish = onActionFinished, ActionObject = eod.objName.Equals(string.Empty) ? go : actionObj };

            return eoa;
		}

		/// <summary>
		/// Public overload with its own callback, so callers can build a wait without touching the
		/// static fields.
		/// </summary>
		public static EnemyAction OnAddWaitAction(WaitData _data, Action callback){
			EnemyAction wa = new EnemyWaitAction(_data){OnFinish = callback};

			return wa;
		}

		static EnemyAction OnAddDisplaceTo(string _stepData){
			DisplaceToActionData data = EnemyActionDataLoader.LoadStep<DisplaceToActionData>(_stepData);

			return new DimensionDrive.Enemies.Actions.EnemyDisplaceTo (data) { ActionObject = data.objName.Equals (string.Empty) ? go : go.getChildGameObject(data.objName), OnFinish = onActionFinished };
		}

		/// <summary>
		/// Resolves the acting object here and hands off to the public overload with the shared
		/// callback.
		/// </summary>
		static EnemyAction OnAddMoveToAction(string _stepData){
			MoveToActionData data = EnemyActionDataLoader.LoadStep<MoveToActionData>(_stepData);

			return OnAddMoveToAction (data, data.objName.Equals(string.Empty)?go:go.getChildGameObject(data.objName), onActionFinished);
		}

		static EnemyAction OnAddBankingAction(string _stepData){
			BankingActionData data = EnemyActionDataLoader.LoadStep<BankingActionData>(_stepData);

			return new EnemyBanking (data) { ActionObject = data.objName.Equals(string.Empty)?go:go.getChildGameObject(data.objName), OnFinish = onActionFinished};
		}
		/// <summary>
		/// Build a EnemyAction using given MoveToActionData, the given GameObject and the given Action as callback
		/// </summary>
		/// <returns>The move to action.</returns>
		/// <param name="data">Data.</param>
		/// <param name="_go">Go.</param>
		/// <param name="_callback">Callback.</param>
		public static EnemyAction OnAddMoveToAction(MoveToActionData data,GameObject _go,Action _callback){
			return  new EnemyMoveTo(data){ActionObject = _go,OnFinish = _callback};
		}

		static EnemyAction OnAddRotateAction(string _stepData){
			RotateData rd = EnemyActionDataLoader.LoadStep<RotateData>(_stepData);
			return OnAddRotateAction (rd, rd.objName.Equals(string.Empty)?go:go.getChildGameObject(rd.objName), onActionFinished);

		}

		/// <summary>
		/// The parameter go hides the static field, so the rotation acts on the object passed in.
		/// The data is set as a property rather than through the constructor.
		/// </summary>
		public static EnemyAction OnAddRotateAction(RotateData data,GameObject go, Action callback){
			EnemyRotateTimeAction rotateAction = new EnemyRotateTimeAction ();
				rotateAction.ActionObject = go;
			rotateAction.OnFinish = callback;
			rotateAction.RotateData = data;

			return rotateAction;
		}

		static EnemyAction OnAddRotateToAction(string _stepData){
			RotateToData rtd = EnemyActionDataLoader.LoadStep<RotateToData>(_stepData);
			return OnAddRotateToAction(rtd, rtd.objName.Equals(string.Empty)?go:go.getChildGameObject(rtd.objName), onActionFinished);
		}

		/// <summary>
		/// As in the rotate overload, the action uses the go passed in rather than the static
		/// field.
		/// </summary>
		public static EnemyAction OnAddRotateToAction(RotateToData data,GameObject go,Action callback){
			EnemyRotateTo rotateTo = new EnemyRotateTo (data);
			rotateTo.ActionObject = go;
			rotateTo.OnFinish = callback;
			return rotateTo;
		}

		/// <summary>
		/// Slow fire reuses FireSimple data but fixes the weapon to SlowBullet0. It aims one object
		/// found by cannonName and leaves WeaponsNames null.
		/// </summary>
		static EnemyAction OnAddFireSimpleSlow(string _stepData){
			FireSimple fd = EnemyActionDataLoader.LoadStep<FireSimple> (_stepData);

			EnemyFireAction fireAction = new EnemyFireAction (fd)
			{
				WeaponType = EnemyWeaponsManager.EnemyWeapons.SlowBullet0,
				ActionObject = fd.cannonName.Equals (string.Empty) ? go : go.getChildGameObject (fd.cannonName),
				OnFinish = onActionFinished,
				WeaponsNames = null
			};
			
			return fireAction;
		}

		/// <summary>
		/// Unlike slow fire, the acting object is always the root, and cannonName is split on
		/// commas into weapon names. Example: "gunL,gunR" gives ["gunL", "gunR"], and an empty name
		/// gives one empty entry.
		/// </summary>
		static EnemyAction OnAddFireSimple(string _stepData){
			FireSimple fd = EnemyActionDataLoader.LoadStep<FireSimple> (_stepData);
			string[] cannonNames = fd.cannonName.Split (new char[] { ',' });

			EnemyFireAction fireAction = new EnemyFireAction (fd)
			{ 
				ActionObject = go,
				OnFinish = onActionFinished, 
				WeaponsNames = cannonNames
			};

			return fireAction;
		}

		/// <summary>
		/// GoTo, follow, die, aim-to-player, raise-event and screen-shake actions always act on the
		/// root object.
		/// </summary>
		static EnemyAction OnAddGoToAction(string _stepData){
			GoToData gtd = EnemyActionDataLoader.LoadStep<GoToData> (_stepData);

			return new EnemyGoToAction (gtd){ActionObject = go, OnFinish = onActionFinished};
		}

		static EnemyAction OnAddFolowPlayer(string _stepData){
			FollowPlayerData data = EnemyActionDataLoader.LoadStep<FollowPlayerData>(_stepData);

			return  new EnemyFollowPlayerAction(data){ActionObject = go ,OnFinish = onActionFinished};
		}

		static EnemyAction OnAddEnemyDie(string _stepData){
			EnemyDieData data = EnemyActionDataLoader.LoadStep<EnemyDieData>(_stepData);

			return new EnemyDieAction(data){ActionObject = go,OnFinish = onActionFinished};
		}

		static EnemyAction OnAddAimToPlayer(string _stepData){
			AimToPlayer data = EnemyActionDataLoader.LoadStep<AimToPlayer> (_stepData);

			return new EnemyAimToPlayerAction(data){ActionObject = go, OnFinish = onActionFinished};
		}

		/// <summary>
		/// Aim-to resolves a child by objName, as the movement factories do.
		/// </summary>
		static EnemyAction OnAddAimTo(string _stepData)
		{
			AimTo data = EnemyActionDataLoader.LoadStep<AimTo>(_stepData);
            GameObject obj = data.objName.Equals(string.Empty) ? go : go.getChildGameObject(data.objName);
            return new EnemyAimTo(data) { ActionObject = obj, OnFinish = onActionFinished };
		}

		/// <summary>
		/// A big laser is a laser action whose type is switched to LaserWide after the cannon is
		/// added.
		/// </summary>
		static EnemyAction OnAddBigLaser(string _stepData){
			FireBigLaser fld = EnemyActionDataLoader.LoadStep<FireBigLaser>(_stepData);
			EnemyFireLaserAction efl = new EnemyFireLaserAction(fld){OnFinish = onActionFinished};
			efl.AddCannon(fld.cannonName.Equals(string.Empty) ? go : go.getChildGameObject(fld.cannonName));
			efl.SetLaserType(EnemyWeaponsManager.EnemyWeapons.LaserWide);

			return efl;
		}

		static EnemyAction OnAddRaiseEvent(string _stepData){
			RaiseEventData red = EnemyActionDataLoader.LoadStep<RaiseEventData>(_stepData);

			return new RaiseEventAction(red){ActionObject = go, OnFinish = onActionFinished};
		}

		static EnemyAction OnAddScreenShake(string _stepData){
			ScreenShakeData data = EnemyActionDataLoader.LoadStep<ScreenShakeData>(_stepData);

			return new ScreenShakeAction(data){ActionObject = go, OnFinish = onActionFinished};
		}
	}
}
