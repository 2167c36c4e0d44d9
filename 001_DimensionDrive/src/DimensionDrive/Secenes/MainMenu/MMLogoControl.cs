/*
 * Runs the title screen. When it is shown, it either waits for a fresh key or joystick press, or
 * first plays the mirror-mode unlock panel once and waits for that panel to close. isActive gates
 * Update: it stays false while the panel is open and becomes true through the panel's close
 * callback. A press plays a click, raises the show-main event and hides the screen.
 */
using UnityEngine;
using ObdaRex;
using static ObdaRex.Utils;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMLogoControl : TAGameObject
    {
        GameObject _mirrorPanel = null;
        private bool isKeyPressed;
        private bool isJoyButtonPressed;

        void Awake()
        {
            MainMenuManager.Instance.LogoControl = this;
            this.isActive = false;
            
            // Outside the main-menu state the logo screen disables itself at once.
            if (!GameCore.Instance.IsMainMenu)
            {
                this.gameObject.SetActive(false);
                return;

            }
        }

        void Start()
        {
            _mirrorPanel = MainMenuManager.Instance.MirrorModePanel;
        }
        
        public void OnEnableLogoScreen()
        {
            this.gameObject.SetActive(true);
            // Both flags start as pressed, so a key or button still held from the previous screen
            // must be released before it counts.
            isKeyPressed = true;
            isJoyButtonPressed = true;

            // The panel appears only when mirror levels are unlocked and not yet watched. Marking
            // it watched and saving straight away means it shows only once. The panel snaps to 0.8
            // scale and then grows to 1 over 0.5 seconds.
            if (!PlayerSettings.Instance.isMirorWatched() && PlayerSettings.Instance.isMirroLevelsEnabled())
            {
                this.isActive = false;
                _mirrorPanel.SetActive(true);
                LeanTween.scale(_mirrorPanel, new Vector3(0.8f, 0.8f, 0.8f), 0);
                LeanTween.scale(_mirrorPanel, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(OnEnableMirrorPanel);                
                PlayerSettings.Instance.SetMirorAsWwatched();
                PlayerSettings.Instance.SavePlayerSettings();
                DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_MirrorUnlock);
            }
            else
            {
                this.isActive = true;
            }

        }

        void OnEnableMirrorPanel()
        {
            PlayerSettings.Instance.SetMirorAsWwatched();
            PlayerSettings.Instance.SavePlayerSettings();
            // Input stays off until the panel calls OnClosePanel, which sets isActive back to
            // true.
            _mirrorPanel.GetComponent<MMNewAbilityController>().OnClosePanel = OnRegisterControl;
            _mirrorPanel.GetComponent<MMNewAbilityController>().OnRegisterControls();
        }

        void OnRegisterControl()
        {
            this.isActive = true;
        }

        void Update()
        {
            if (!this.isActive)
                return;
            // Edge detection for each device: the flag clears only when nothing on that device is
            // pressed, so a press triggers only after a release.
            if (IOController.Instance.IsAnyKeyPressed() && !isKeyPressed)
                OnInputTypeSelected();
            else if(!IOController.Instance.IsAnyKeyPressed())
            {
                isKeyPressed = false;
            }
            if (IOController.Instance.IsAnyJoystickButtonPressed() && !isJoyButtonPressed)
               OnInputTypeSelected();
            else if(!IOController.Instance.IsAnyJoystickButtonPressed())
            {
                isJoyButtonPressed = false;
            }
        }

        void OnInputTypeSelected()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            this.isActive = false;
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_MAIN, string.Empty));
            this.gameObject.SetActive(false);
        }
    }
}
