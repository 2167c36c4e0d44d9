/*
 * Controls a popup panel that either player can dismiss with almost any menu key. In Awake it
 * stores its own GameObject in one of four MainMenuManager slots, chosen by the object's name,
 * then hides itself. To show it, the object must be activated and OnRegisterControls called.
 * OnClose clears input, plays a click, scales the panel down to zero and then invokes the
 * OnClosePanel callback.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Input;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMNewAbilityController : TAGameObject
    {

        /// <summary>
        /// Callback for the end of the close tween. Its value is read when OnClose runs, so it must
        /// be assigned before then.
        /// </summary>
        public System.Action OnClosePanel
        {
            get;
            set;
        }

        private void Awake()
        {
            // Names are compared exactly. Any other name fills no manager slot, but the panel is
            // still hidden.
            if (transform.name == "MirrorModePanel")
            {
                MainMenuManager.Instance.MirrorModePanel = gameObject;
            }
            else if (transform.name == "AbilityPanel_Jump")
            {
                MainMenuManager.Instance.AbilityPanel_Jump = gameObject;
            }
            else if (transform.name == "AbilityPanel_Reverse")
            {
                MainMenuManager.Instance.AbilityPanel_Reverse = gameObject;
            }
            else if (transform.name == "AbilityPanel_Drift")
            {
                MainMenuManager.Instance.AbilityPanel_Drift = gameObject;
            }

            // Hidden after registering, so the manager holds a reference to an inactive panel.
            gameObject.SetActive(false);
        }

        public void OnRegisterControls()
        {
            DDInputManager.Instance.CleanUpInput();

			// Every binding calls OnClose: Escape, Enter, both left and right variants, Fire,
			// Reverse, Dash and Jump, ten per player. Up and down are not bound.
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.REVERSE_DOWN, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DASH, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.JUMP, OnClose, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.REVERSE_DOWN, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DASH, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.JUMP, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnClose, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
        }

        public void OnClose()
        {
            // Input is cleared before the tween starts, so further presses do not start another
            // close.
            DDInputManager.Instance.CleanUpInput();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // Scales to zero over 0.5 seconds and then calls OnClosePanel. This method leaves the
            // panel active at zero scale.
            LeanTween.scale(gameObject,Vector3.zero,0.5f).setEase(LeanTweenType.easeInOutBounce).setOnComplete(OnClosePanel);
        }
    }
}
