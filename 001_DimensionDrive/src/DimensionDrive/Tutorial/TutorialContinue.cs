using System;
using DimensionDrive.HUD;
using DimensionDrive.Input;
using DimensionDrive.UI.HUD;
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;
namespace DimensionDrive.Tutorial{
	/// <summary>
	/// Tutorial class that handles if the player wants to play the tutorial or not
	/// </summary>
	public class TutorialContinue : ITutorial
	{
		
		Action onTutorialFinished;

		YesNoDialogControl yesNoControl;

		public TutorialContinue()
		{
			//Nothing to do
		}

		/// <summary>
		/// Always true. Completion is signalled only through the onFinish callback.
		/// </summary>
		public bool IsTutorialFinished()
		{
			return true;
		}
		/// <summary>
		/// The HUD and its yes/no dialog must already exist when this is called.
		/// </summary>
		public void OnInit(Action onFinish)
		{
			onTutorialFinished = onFinish;

			//Get the Yes- No dialog from the hud
			GameObject go = GameObject.Find("HUD").GetComponentInChildren<HUDController>().GetYesNoContainer();
			yesNoControl = go.GetComponentInChildren<YesNoDialogControl>();

		}
		void OnNoButton()
		{
			// On "No", input is cleared and the level-end animation is raised, so the tutorial is
			// left.
			DDInputManager.Instance.CleanUpInput();
			EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_END_LEVEL, string.Empty));
		}
		void OnYesButton()
		{
			onTutorialFinished();
		}
       
        /// <summary>
        /// The dialog appears only when START_TUTORIAL is raised.
        /// </summary>
        public void OnStartTutorial()
        {
            EventManager.Instance.AddEventListener(Globals.START_TUTORIAL, OnEvent);
        }

        void OnEvent(EventType evt){
			yesNoControl.Initialize(OnNoButton, OnYesButton, "TDD_MAIN_MENU_CONTINUE_TUTORIAL");	
		}
	}
}
