/*
 * Puts localized text on a TextMesh in the same way TextLocalizer does for UI Text. It trims the
 * key, looks it up, fills placeholders through TextLocalizer.Replace and refreshes at once on Text
 * or AddReplacement. Start takes the TextMesh from the same object when none is assigned, and
 * Reset does so when the component is added or reset in the editor.
 */
using System.Collections;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;
using DimensionDrive.Core.Language;

namespace DimensionDrive.Core.TextUtils
{

	/// <summary>
	/// Localizes text based on key-value pairs stored in an asset
	/// </summary>
    public class TextMeshLocalizer : TAGameObject
    {

        [SerializeField] private TextMesh TextField = null;
        [SerializeField] private string TextId = null;

		#region Public properties
        public System.Collections.Hashtable Replacements { get; set; }

        public string Text
        {

            get
            {
                return TextId;
            }

            set
            {
                TextId = value;
                UpdateText();
            }
        }

        private void Start()
        {
            if (TextField == null)
            {
                TextField = GetComponent<TextMesh>();
            }
            UpdateText();
        }

        public TextMesh TextObject
        {
            get
            {
                return TextField;
            }
            set
            {
                TextField = value;
            }
        }
        #endregion

		#region Public methods
        public void UpdateText()
        {
            // A null or empty key blanks the mesh text and skips the lookup.
            if (string.IsNullOrEmpty(TextId))
            {
                TextField.text = string.Empty;
                return;
            }

            // TextField must already be set here. Start fills it, but setting Text or adding a
            // replacement before Start runs uses whatever value is serialized.
            TextField.text = TextLocalizer.Replace(LocalizationManager.Instance.GetTextForKey(TextId.Trim()), Replacements);
        }

        public void AddReplacement(string key, string value)
        {
            if (Replacements == null)
            {
                Replacements = new System.Collections.Hashtable();
            }

            // Adding the same key again replaces its value, and the text is then rebuilt with all
            // current entries.
            Replacements[key] = value;

            UpdateText();
        }
		#endregion

		#region Private methods
        protected void Reset()
        {
            TextField = GetComponent<TextMesh>();
        }
		#endregion
    }
}
