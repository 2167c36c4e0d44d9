/*
 * Drives the shared blinds panel between scenes through events. CLOSE_BLINDS plays the close
 * animation with the spinner shown, and OPEN_CLOSED_BLINDS plays the open animation with it
 * hidden. The event's data, when not empty, names the event to raise afterwards; otherwise the
 * serialized default is used. Animation events arrive through BlindCloseEventsControl, whose
 * callbacks are wired in Start. If the chosen name is BLINDS_OPENED, it is raised when an
 * animation starts; any other name is raised when the animation ends.
 */
using System;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Input;
using DimensionDrive.UI.BossComic;
using DimensionDrive.UI.HUD;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.UI
{
	public class BlindCloseControl : TAGameObject
    {
        [SerializeField]
        private string _eventDefaultName;
		public bool isShowingText;

		[SerializeField]
		private GameObject _panel;
        [SerializeField]
		private Animator _blindsAnimator;
        [SerializeField]
		private GameObject _spinner;
		[SerializeField]
		private BlindCloseEventsControl blindsEvents;

		private bool isAnimStarted;

		private string _eventName;

		private GenericKVManager dataManager;

		private void Start ()
		{
			isAnimStarted = false;
			EventManager.Instance.AddEventListener (Globals.CLOSE_BLINDS, OnEvent);
			EventManager.Instance.AddEventListener (Globals.OPEN_CLOSED_BLINDS, OnEvent);
			
			_panel.SetActive (false);
			// The events component calls these from animation events, so the animations must
			// include those events for the follow-up name to be raised.
			blindsEvents.EnableSpinner = OnEnableSpineer;
			blindsEvents.AnimationEnded = OnAnimationEnded;
			blindsEvents.AnimationStarted = OnAnimationStarted;
		}

		private void OnEvent (EventType evt)
		{
			_eventName = _eventDefaultName;

			// For example, CLOSE_BLINDS with empty data raises _eventDefaultName after closing.
			// With data naming another event, that event is raised instead. The choice is remade
			// on every event, so an earlier override never carries over.
			if (!evt.data.Equals (string.Empty)) {
				_eventName = evt.data;
			}

			if (evt.type.Equals (Globals.OPEN_CLOSED_BLINDS)) {
				_panel.SetActive (true);
				_blindsAnimator.Play ("OpenAnim");

                DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_Blind_Open);

				_spinner.SetActive (false);
			} else if (evt.type.Equals (Globals.CLOSE_BLINDS)) {
				_panel.SetActive (true);
				_blindsAnimator.Play ("CloseAnim");
                DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_Blind_Close);
				_spinner.SetActive (true);
			}
		}

		private void OnAnimationEnded ()
		{
			// BLINDS_OPENED is handled in OnAnimationStarted, so it is skipped here to avoid
			// raising it twice.
			if (_eventName.Equals (Globals.BLINDS_OPENED)) {
				return;
			}
			EventManager.Instance.RaiseEvent (new EventType (_eventName, string.Empty));
		}

		private void OnEnableSpineer ()
		{
			_spinner.SetActive (true);
		}

		private void OnAnimationStarted ()
		{
			// Only BLINDS_OPENED is raised at animation start, so listeners learn of the opening
			// without waiting for the animation to finish.
			if (!_eventName.Equals (Globals.BLINDS_OPENED)) {
				return;
			}
			EventManager.Instance.RaiseEvent (new EventType (_eventName, string.Empty));
		}
	}
}
