/*
 * Rewired input manager subclass that supplies platform detection, an empty recompile check and
 * the external tools object for the base class. DetectPlatform clears the editor and webplayer
 * fields and then reports Windows on every device.
 */
using Rewired.Data;
using Rewired.Interfaces;
using Rewired.Internal;
using Rewired.Platforms;
using Rewired.Utils.Classes.Data;
using Rewired.Utils.Interfaces;

namespace Rewired {
    using Rewired.Utils;

	/// <summary>
	/// Hides the class from IDE code completion.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base {

        public InputManager() {
        }

        /// <summary>
        /// Detects the current platform.
        /// </summary>
        protected override void DetectPlatform() {
            this.editorPlatform = EditorPlatform.None;
            this.platform = Platform.Unknown;
            this.webplayerPlatform = WebplayerPlatform.None;
            this.isEditor = false;

            string deviceName = UnityEngine.SystemInfo.deviceName != null ? UnityEngine.SystemInfo.deviceName : string.Empty;
            string deviceModel = UnityEngine.SystemInfo.deviceModel != null ? UnityEngine.SystemInfo.deviceModel : string.Empty;
                this.platform = Platform.Windows;
        }

        protected override void CheckRecompile() {

        }

        protected override IExternalTools GetExternalTools() {
            return new Rewired.Utils.ExternalTools();
        }

        #region Utility Methods

        /// <summary>
        /// True when searchPattern matches anywhere in deviceName or deviceModel, ignoring case;
        /// for example, pattern "tab" matches model "MyTablet". Regex.IsMatch throws on a null
        /// input.
        /// </summary>
        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel) {
            return System.Text.RegularExpressions.Regex.IsMatch(deviceName, searchPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase) ||
                System.Text.RegularExpressions.Regex.IsMatch(deviceModel, searchPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        #endregion

    }
}
