/*
 * Shows a yes/no panel. OnInitialize stores two callbacks, switches the input help to yes/no text
 * and rebinds Player 1 so that ENTER means yes and ESCAPE means no. Either answer restores the
 * help text, clears input, plays a click, runs its callback once and hides the panel.
 */
using DarkTonic.MasterAudio;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Input;
using System;
using UnityEngine;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMYesNoController : ObdaRex.TAGameObject
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private MMInputHelpControl _inputControl;

        private Action _yesCallback;
        private Action _noCallback;


        private void Start()
        {            
            // Replaces any serialized reference with the main menu manager's help control, so
            // OnInitialize depends on Start having run first.
            _inputControl = MainMenuManager.Instance.InputHelpControl;
        }

        public void OnInitialize(Action yesCallback, Action noCallback)
        {
            _inputControl.SetYesNoText();


            _yesCallback = yesCallback;
            _noCallback = noCallback;

            // Clearing first leaves only the two bindings below active while the panel is shown.
            DDInputManager.Instance.CleanUpInput();
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnNoClick, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnYesClick, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            _animator.Play("InfoPanel_SHOW");
        }

        private void OnYesClick()
        {
            _inputControl.SetRegularText();
            DDInputManager.Instance.CleanUpInput();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // The callback is run and then dropped. This also clears the stored input, so neither
            // key does anything until OnInitialize binds them again.
            _yesCallback();
            _yesCallback = null;
            _animator.Play("InfoPanel_HIDE");
        }

        private void OnNoClick()
        {
            _inputControl.SetRegularText();
            DDInputManager.Instance.CleanUpInput();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            _noCallback();
            _noCallback = null;
            _animator.Play("InfoPanel_HIDE");
        }
    }
}
