using ObdaRex;
using UnityEngine;

namespace DimensionDrive.UI
{
    /// <summary>
    /// One input-help button drawn for the device in use: the keyboard key when player 1 last
    /// used the keyboard, the pad button otherwise.
    /// </summary>
    public class InputHelpBTNPlatformController : TAGameObject
    {
        [SerializeField]
        private GameObject _keyboardButton;
        [SerializeField]
        private GameObject _joystickButton;

        /// <summary>
        /// Shows the button of the device in use and hides the other; callers repeat it to follow a
        /// change of device.
        /// </summary>
        public void OnInitialize()
        {
            bool isKeyboard = IOController.Instance.IsKeyboardMain;
            _keyboardButton.SetActive(isKeyboard);
            _joystickButton.SetActive(!isKeyboard);
        }

        public void OnDisableInput()
        {
            _keyboardButton.SetActive(false);
            _joystickButton.SetActive(false);
        }

        public bool IsAnyButtonEnabled()
        {
            return _keyboardButton.activeSelf || _joystickButton.activeSelf;
        }
    }
}
