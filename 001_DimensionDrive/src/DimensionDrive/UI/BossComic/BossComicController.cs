/*
 * Slides two comic panels onto the screen when the boss comic starts and off again once a player
 * presses Enter. Awake stores each panel's on-screen position and derives an off-screen position
 * from it, then parks both panels there. The slide-in clears input, and Enter is only bound when
 * the slide finishes. Pressing Enter clears input, turns off the good mode enabled at the boss
 * checkpoint and slides the panels out. When the slide-out finishes, the panels are hidden and
 * SHOW_BOSS_COMIC_ENDED is raised. OnInitializeBase snaps both panels back off-screen.
 */
using System;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Input;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.UI.BossComic
{
	public class BossComicController : TAGameObject, IInitializableObject
	{
		[SerializeField]
		private GameObject _leftPanelGO;
		
		[SerializeField]
		private GameObject _rightPanelGO;
		
		[SerializeField]
		private BossComicInputType _bossComicInputType;
		
		private Vector3 _leftPanelPos, _rightPanelPos, _leftOUTPanelPos, _rightOUTPanelPos;
		
		[SerializeField]
		private float _movingINTime = 0.7f, _movingOUTTime = 0.7f;

		private void Awake ()
		{
			_leftPanelPos = _leftPanelGO.transform.localPosition;
			_rightPanelPos = _rightPanelGO.transform.localPosition;
			// For example, a left panel at x = 100 parks at x = -2400, and a right panel at x =
			// 300 parks at x = 2300. y and z are unchanged.
			_leftOUTPanelPos = new Vector3 (_leftPanelPos.x - 2500f, _leftPanelPos.y, _leftPanelPos.z);
			_rightOUTPanelPos = new Vector3 (_rightPanelPos.x + 2000f, _rightPanelPos.y, _rightPanelPos.z);

			_leftPanelGO.transform.localPosition = _leftOUTPanelPos;
			_rightPanelGO.transform.localPosition = _rightOUTPanelPos;

			// Registration lets the game logic call OnInitializeBase, which resets the panels to
			// their off-screen positions.
			GameLogic.Instance.RegisterInitializableObject (this);
		}

		private void Start ()
		{
			_leftPanelGO.SetActive (false);
			_rightPanelGO.SetActive (false);
			
			EventManager.Instance.AddEventListener (Globals.BOSS_COMIC_START, OnEvent);
		}

		private void OnEvent (EventType evt)
		{
			if (evt.type.Equals (Globals.BOSS_COMIC_START)) {
				OnComicStarts ();
			}
		}

		private void OnComicStarts ()
		{
			_bossComicInputType.OnInitialize();
			GameCore.Instance.IsGameComic = true;
			_leftPanelGO.SetActive (true);
			_rightPanelGO.SetActive (true);
			
			// Input is cleared before the slide, and controls return only when it completes, so
			// nothing can be pressed while the panels are moving.
			DDInputManager.Instance.CleanUpInput ();
			
			LeanTween.moveLocal (_leftPanelGO, _leftPanelPos, _movingINTime).setEase(LeanTweenType.easeOutBounce);
			// Only the right panel's tween triggers the controls. Both tweens use _movingINTime,
			// so they finish together.
			LeanTween.moveLocal (_rightPanelGO, _rightPanelPos, _movingINTime).setEase(LeanTweenType.easeOutBounce).setOnComplete(OnRegisterControls);
		}
		
		private void OnRegisterControls()
		{
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
		}
		
		private void OnActionPressed ()
		{
			DDInputManager.Instance.CleanUpInput ();
			OnComicMoveOut();
			GameCore.Instance.player1.IsGoodModeEnabled = false;
			GameCore.Instance.player2.IsGoodModeEnabled = false;
		}
		
		private void OnComicMoveOut ()
		{
			GameCore.Instance.IsGameComic = false;
			LeanTween.moveLocal (_leftPanelGO, _leftOUTPanelPos, _movingOUTTime);
			// Completion is tied to the right panel's tween; with the default equal times both
			// panels are out by then.
			LeanTween.moveLocal (_rightPanelGO, _rightOUTPanelPos, _movingOUTTime).setOnComplete (OnComicEnded);
		}

		private void OnComicEnded ()
		{
			_leftPanelGO.SetActive (false);
			_rightPanelGO.SetActive (false);
			EventManager.Instance.RaiseEvent (new EventType (Globals.SHOW_BOSS_COMIC_ENDED, string.Empty));
		}
		
		public void OnInitializeBase ()
		{
			// Zero-duration tweens place the panels off-screen at once.
			LeanTween.moveLocal (_leftPanelGO, _leftOUTPanelPos, 0f);
			LeanTween.moveLocal (_rightPanelGO, _rightOUTPanelPos, 0f);
		}
	}
}
