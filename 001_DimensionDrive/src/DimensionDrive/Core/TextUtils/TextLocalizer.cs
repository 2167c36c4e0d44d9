/*
 * Shows localized text in a UI Text. The stored key is trimmed and looked up through
 * LocalizationManager, and placeholders are then filled from Replacements. Setting Text or adding
 * a replacement redraws at once, and Start takes the Text from the same object when none is
 * assigned.
 */
using System.Collections;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;
using DimensionDrive.Core.Language;

namespace DimensionDrive.Core.TextUtils {
	
	/// <summary>
	/// Localizes text based on key-value pairs stored in an asset
	/// </summary>
	public class TextLocalizer: TAGameObject {

		[SerializeField] private Text TextField = null;
		[SerializeField] private string TextId = null;

		#region Public properties
		public System.Collections.Hashtable Replacements { get; set; }

		public string Text {
			get {
				return TextId;
			}

			set {
				TextId = value;
				UpdateText();
			}
		}

		private void Start() {
			if (TextField == null) {
				TextField = GetComponent<Text>();
			}
			UpdateText();

		}

		public Text TextObject {
			get { 
                return TextField; 
            }
			set { 
                TextField = value; 
            }
		}
		#endregion

		#region Public methods
		public void UpdateText()
		{
			// A null or empty key clears the field and skips the lookup.
			if (string.IsNullOrEmpty(TextId))
			{
				TextField.text = string.Empty;
				return;
			}
			TextField.text = Replace(LocalizationManager.Instance.GetTextForKey(TextId.Trim()), Replacements);
		}

		/// <summary>
		/// Puts each value in place of its key in the text; a null value gives an empty string.
		/// </summary>
		public static string Replace(string text, Hashtable replacements)
		{
			if (replacements != null && text != null)
			{
				foreach (DictionaryEntry entry in replacements)
				{
					// Each entry replaces every occurrence of its key, case-sensitively; for
					// example "Lv {n}" with {n} mapped to "3" gives "Lv 3". Hashtable order is
					// unspecified, so a value containing another key may or may not be replaced
					// again.
					text = text.Replace(entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
				}
			}
			return text;
		}

		public void AddReplacement(string key, string value)
		{
			if (Replacements == null)
			{
				Replacements = new System.Collections.Hashtable();
			}

			// The indexer overwrites an existing key instead of throwing as Add would.
			Replacements[key] = value;

			UpdateText();
		}
		#endregion

		#region Private methods
		protected void Reset()
		{
			TextField = GetComponent<Text>();
		}
		#endregion
	}
}
