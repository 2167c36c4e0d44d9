/*
 * Shows the main menu's button prompts: accept and back labels, plus an optional X prompt whose
 * text is set by key. It registers itself with MainMenuManager in Awake, before Start hides it, so
 * the manager can reach it while it is inactive. The accept and back prompts are re-initialized on
 * every Update and again each time the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.UI;

namespace DimensionDrive.Secenes.MainMenu{
	public class MMInputHelpControl:TAGameObject {

		[SerializeField] private GameObject AcceptGroup;
		[SerializeField] private TextLocalizer SelectText;
		[SerializeField] private InputHelpBTNPlatformController _acceptInput;
		[SerializeField] private TextLocalizer BackText;
		[SerializeField] private InputHelpBTNPlatformController _backInput;
		[SerializeField] private GameObject GroupX;
		[SerializeField] private InputHelpBTNPlatformController _deleteInput;
		[SerializeField] private TextLocalizer TextX;

		/// <summary>
		/// These are localization keys handed to the TextLocalizer components, not display text.
		/// SetYesNoText and SetRegularText swap between the two pairs.
		/// </summary>
		private const string YESSTR = "TDD_MAIN_MENU_YES";
		private const string NOSTR = "TDD_MAIN_MENU_NO";
		private const string ACEPTSTR = "TDD_MAIN_MENU_INPUT_SELECT";
		private const string BACKSTR = "TDD_MAIN_MENU_INPUT_BACK";


		void Awake () {
			MainMenuManager.Instance.InputHelpControl = this;
		}

		private void Start(){
			this.gameObject.SetActive (false);
			this.isActive = false;
			SetRegularText ();
			this.GroupX.SetActive (false);
		}

		private void Update(){
			_acceptInput.OnInitialize ();
			_backInput.OnInitialize ();
		}

		public void OnDisableInputHelp(){
			this.gameObject.SetActive (false);
			this.isActive = false;
		}


		public void OnEnableAccept(){
			this.AcceptGroup.SetActive (true);
		}

		public void OnDisableAccept(){
			this.AcceptGroup.SetActive (false);
		}

		public void SetYesNoText(){
			this.SelectText.Text = YESSTR;
			this.BackText.Text = NOSTR;
		}
		public void SetRegularText(){
			this.SelectText.Text = ACEPTSTR;
			this.BackText.Text = BACKSTR;
		}

		public void OnSetTextX(string localization_key){
			this.TextX.Text = localization_key;
		}

		public void OnEnableX(){
			this.GroupX.SetActive (true);
			this._deleteInput.OnInitialize ();
		}

		public void OnDisableX(){
			// Input is disabled before the group is hidden, the reverse of OnEnableX, which shows
			// the group and then initializes it.
			this._deleteInput.OnDisableInput ();
			this.GroupX.SetActive (false);
		}
		public void OnEnableInputHelp(){

			this.gameObject.SetActive (true);
			this.isActive = true;
			_acceptInput.gameObject.SetActive (true);
			_acceptInput.OnInitialize ();
			_backInput.gameObject.SetActive (true);
			_backInput.OnInitialize ();
		}

	}
}
