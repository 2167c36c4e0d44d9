/*
 * Each frame shows, in a text field, the key the PC controller binds to the action chosen in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;

namespace DimensionDrive.Secenes.MainMenu{
	public class MMKeyboardShowKey:TAGameObject {
		[SerializeField]
		private Text _text;
		[SerializeField]
		private KEY_TYPES _keyType;

		private void Update(){

			string action = string.Empty;

			// A key type with no case leaves the action name empty.
			switch(_keyType){
			case KEY_TYPES.JUMP:
				action = "Jump";
				break;
			case KEY_TYPES.FIRE:
				action = "Fire";
				break;
			case KEY_TYPES.REVERSE:
				action = "Reverse";
				break;
			case KEY_TYPES.DASH:
				action = "Dash";
				break;
			}

			_text.text = IOController.Instance.GetPCController ().GetKeyForAction (action);
		}

		private enum KEY_TYPES{FIRE,JUMP,DASH,REVERSE = 4}
	}
}
