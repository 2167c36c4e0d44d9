/*
 * Shows the running score and the multiplier on the HUD. OnScoreUpdate, called from outside, first
 * refreshes the multiplier label, with a one-time scale pulse when its value changes. It then
 * starts a ScoreCounter that counts the score label up in small timed steps whenever the score has
 * grown. The labels double as state: both are parsed back to numbers on every update, so they must
 * hold plain integers, which OnEnableScore writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DimensionDrive.Core;
using DimensionDrive.Core.Score;
using ObdaRex;
using System;

namespace DimensionDrive.UI.HUD
{
	public class HUDScoreController : ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject scoreContainer = null;
		[SerializeField] private Text scoreText = null;

		[SerializeField] private GameObject multiContainer = null;
		[SerializeField] private Text multiText = null;

		[SerializeField] private float multiEffectTime = 0.0f, multiEffectScale = 0.0f;

		/// <summary>
		/// Holds the highest score already counted toward; a new counter starts only when the
		/// current score exceeds it.
		/// </summary>
		private int points = 0;
		private Vector3 multiOriginalScale;
		private ScoreCounter scoreCounter = null;

		//
		// MANAGEMENT
		//
		private void Start() 
		{
			OnInitialize();
		}

		#region public

		public void OnInitialize()
		{
			scoreContainer.SetActive(false);
			multiContainer.SetActive(false);
			
			// Stops any score counting left from a previous run before the counter is replaced.
			StopAllCoroutines();
			
			scoreCounter = new ScoreCounter();
			points = 0;
			multiOriginalScale = multiText.transform.localScale;
		}

		public void OnEnableScore()
		{
			scoreContainer.SetActive(true);
			multiContainer.SetActive(true);
			scoreText.text = DDScoreManager.Instance.GetCurrentPoints().ToString();
			multiText.text = DDScoreManager.Instance.IntForKey("SC_MULTIPLIER").ToString();
		}

		public void OnScoreUpdate()
		{
			// Coroutines cannot be started on an inactive object, so updates are skipped while
			// this object is inactive.
			if(!gameObject.activeSelf) return;
			
			OnUpdateMulti();
			OnUpdatePoints();
		}

		#endregion

		private void OnUpdatePoints()
		{
			int score = (int)DDScoreManager.Instance.GetCurrentPoints();
			int lastScore = int.Parse(scoreText.text);
			
			float pointsToInrease = 0.0f;
			
			if(score > points)
			{
				points = score;
				// The step size comes from the gap between the shown score and the new one. With
				// 200 shown and a new score of 700, the gap is 500, so BuildCounterEffect picks
				// steps of 5.
				pointsToInrease = score - lastScore;
				scoreCounter.BuildCounterEffect(pointsToInrease, DDScoreManager.Instance.FloatForKey("SC_TOTAL_POINTS"));
				StartCoroutine(scoreCounter.StartCounter(OnUpdateScoreCounter));
			}
		}

		private void OnUpdateMulti()
		{
			int multi = int.Parse(multiText.text);
			int multiValue = DDScoreManager.Instance.IntForKey("SC_MULTIPLIER");
			
			if(multi != multiValue)
			{
				multiText.transform.localScale = multiOriginalScale;
				multiText.text = multiValue.ToString();
				
				// The scale was just reset, and a pulse starts only when none is running;
				// setLoopPingPong(1) grows the label by multiEffectScale and back once.
				if(!LeanTween.isTweening(multiText.gameObject))
				{
					LeanTween.scale(multiText.gameObject, new Vector3(multiText.transform.localScale.x*multiEffectScale, multiText.transform.localScale.y*multiEffectScale,multiText.transform.localScale.z*multiEffectScale), multiEffectTime).setLoopPingPong(1).setEase(LeanTweenType.easeInOutBack);
				}
			}
		}

		//
		// counter management
		//		

		private void OnUpdateScoreCounter()
		{
			float tCurrScore = float.Parse(scoreText.text);
			
			// Each tick adds ScoreIncrease to the shown value and schedules itself again after
			// RepeatTime. Once the next step would reach FinalScore, the label is set to
			// FinalScore and the chain ends.
			if(tCurrScore + scoreCounter.ScoreIncrease < scoreCounter.FinalScore)
			{
				scoreText.text = Convert.ToString(Math.Truncate(tCurrScore + scoreCounter.ScoreIncrease));
				StartCoroutine(new Timer(scoreCounter.RepeatTime,false,OnUpdateScoreCounter).Start());
			}
			else
			{
				scoreText.text = Convert.ToString(Math.Truncate(scoreCounter.FinalScore));
			}
		}
	}

	internal class ScoreCounter
	{
		public ScoreCounter()
		{
			RepeatTime = 0.01f;
			timer = new Timer(0.0f, false, (Action)null);
		}

		public float ScoreIncrease{ get; set; }
		public float FinalScore{ get; set; }
		public float RepeatTime{ get; set; }

		public IEnumerator StartCounter(Action _callback)
		{
			timer.Stop();
			timer = new Timer(this.RepeatTime, false, _callback);
			return timer.Start();
		}
		
		/// <summary>
		/// Gaps above 100 are split into 100 steps and smaller ones into 10, all 0.01 s apart: a
		/// gap of 500 gives steps of 5, and a gap of 50 also gives steps of 5.
		/// </summary>
		public void BuildCounterEffect(float _pointsToIncrease, float _finalScore)
		{
			this.FinalScore = _finalScore;
			
			if(_pointsToIncrease > 100)
			{
				this.ScoreIncrease = _pointsToIncrease/100;
				this.RepeatTime = 0.01f;
			}
			else
			{
				this.ScoreIncrease = _pointsToIncrease/10;
				this.RepeatTime = 0.01f;
			}
		}

		#region private

		private Timer timer;

		#endregion
	}
}
