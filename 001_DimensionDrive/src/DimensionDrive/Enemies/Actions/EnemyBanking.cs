/*
 * An enemy action that banks its object in three phases: a tween rolls it to 30 degrees about Z, a
 * timer holds the bank, and a second tween rolls it back to 0 before the finish callback runs.
 * Each phase is started from the previous phase's completion callback.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.EnemyActions.Data;
using System;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
	//Modified: 05/06/2019 generic data
	public class EnemyBanking : EnemyAction {

		#region Members

		private Timer _timer;
		private BankingActionData _banckingData;
	    public LeanTweenType _initEaseType, _endtEaseType;

	    #endregion

	    public EnemyBanking(BankingActionData data)
	    {
	        // An empty ease name maps to notUsed; any other name must match a LeanTweenType member
	        // or Enum.Parse throws.
	        _initEaseType = (data.initEase.Equals(string.Empty)) ? LeanTweenType.notUsed : (LeanTweenType)Enum.Parse(typeof(LeanTweenType), data.initEase);
	        _endtEaseType = (data.endEase.Equals(string.Empty)) ? LeanTweenType.notUsed : (LeanTweenType)Enum.Parse(typeof(LeanTweenType), data.endEase);

	        _banckingData = data;
	        this.data = data;
	    }

	    public override void ActionReset()
	    {
	        if (_timer != null)
	            _timer.Stop();
	        LeanTween.cancel(ActionObject);
	    }

	    public override void ActionStart ()
		{		
	        LeanTween.rotateZ (ActionObject, 30f, _banckingData.initRotTime).setEase(_initEaseType).setOnComplete(OnInitialBanckingEnded);	
		}

		private void OnInitialBanckingEnded()
		{
	        // Hold time is the total minus both roll times, e.g. 5 s total with 1 s in and 1 s out
	        // holds for 3 s.
	        float time = _banckingData.time - (_banckingData.initRotTime + _banckingData.endRotTime);
	        _timer = new Timer (time, false, OnStartEndingBaking);
			GameLogic.Instance.StartCoroutine( _timer.Start() );		
		}

		private void OnStartEndingBaking()
		{
	        LeanTween.rotateZ (ActionObject, 0f, _banckingData.endRotTime).setEase(_endtEaseType).setOnComplete(OnBankingEnded);
		}

		private void OnBankingEnded()
		{
			OnFinish ();
		}
	}
}
