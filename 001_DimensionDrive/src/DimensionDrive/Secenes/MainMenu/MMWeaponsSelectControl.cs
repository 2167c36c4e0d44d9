/*
 * Runs the main-menu weapon picker. It slides the panel in and lets either player step through a
 * row of weapons with the arrows. Each step writes the choice to
 * GameCore.Instance.ActiveWeaponMain and shows that weapon's localized name, description and
 * data-cube cost. When the slide-in ends, OnCheckControl either shows the first newly enabled
 * ability not yet watched or binds input at once; a shown panel calls OnRegisterControl when it
 * closes. Accept starts the blinds closing if the player has enough data cubes, and Back slides
 * the panel out and raises MM_SHOW_LEVELS.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;


using DarkTonic.MasterAudio;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Audio;
using DimensionDrive.Core;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Audio.Enums;

namespace DimensionDrive.Secenes.MainMenu
{
	/// <summary>
	/// Weapons select control.
	/// </summary>
	public class MMWeaponsSelectControl : TAGameObject
	{
		#region UNITY_EDITOR
		[SerializeField] private MMWeaponSlotControl[] _slotsControl = null;
		[SerializeField] private MMWeaponDCPanelControl _weaponDCControl = null;

		[SerializeField] private Text _weaponDescriptionText = null;
		[SerializeField] private Text _weaponNameText = null;

		/// <summary>
		/// Localization keys indexed by currentWeaponP1; each needs as many entries as
		/// weaponSelectTopRowP1, because the right arrow can reach its last index.
		/// </summary>
		[SerializeField] private string[] _weaponDescriptionTDDs = null;
		[SerializeField] private string[] _weaponNameTDDs = null;

		/// <summary>
		/// Each ability has an icon object and a lock object; OnEnableAbilities keeps exactly one
		/// of each pair active.
		/// </summary>
		[SerializeField] private GameObject _AbilityDimensionGO = null;
		[SerializeField] private GameObject _AbilityDimensionLockGO = null;
		[SerializeField] private GameObject _AbilityReverseGO = null;
		[SerializeField] private GameObject _AbilityReverseLockGO = null;
		[SerializeField] private GameObject _AbilityDriftGO = null;
		[SerializeField] private GameObject _AbilityDriftLockGO = null;

		[SerializeField] private float TransitionTime = 1f;

		[SerializeField] private RectTransform rectTransform = null;

		/// <summary>
		/// Highlight and FX objects per weapon slot; HighLightWeaponSelectors walks both by the
		/// top-row length, so the FX array needs at least that many entries.
		/// </summary>
		[SerializeField] private GameObject[] weaponSelectTopRowP1 = null;
		[SerializeField] private GameObject[] weaponSelectFXTopRowP1 = null;

		/// <summary>
		/// Indexed 0 jump, 1 reverse, 2 drift, in the order OnCheckControl checks them; each needs
		/// an MMNewAbilityController component for SetUpPanel.
		/// </summary>
		[SerializeField] private GameObject[] _newAbilitiesPanels = null;
		#endregion

		/// <summary>
		/// Zero-based index of the highlighted weapon, kept in 0..weaponSelectTopRowP1.Length - 1
		/// by the arrow handlers and reset to 0 each time the menu opens.
		/// </summary>
		private int currentWeaponP1;

		/// <summary>
		/// Resting position captured in Awake; Back tweens the panel back to it.
		/// </summary>
		private Vector3 originalPosition;

		private void Awake()
		{
			// Registers with MainMenuManager before the object is deactivated, so the manager
			// holds a reference even while the panel is hidden.
			MainMenuManager.Instance.weaponsSelectionControl = this;

			originalPosition = rectTransform.localPosition;

			gameObject.SetActive(false);

			// Only the top-row highlights are cleared here; the FX row is switched by
			// HighLightWeaponSelectors when the menu opens.
			DisableSelectorArrays(weaponSelectTopRowP1);
		}

		private void DisableSelectorArrays(GameObject[] array)
		{
			if (array == null)
			{
				return;
			}

			for (int i = 0; i < array.Length; i++)
			{
				array[i].SetActive(false);
			}
		}

		public void OnEnableMenu()
		{
			// Selection restarts at the first weapon (Basic) on every opening, whatever was chosen
			// last time.
			currentWeaponP1 = 0;

			OnEnableAbilities();
			gameObject.SetActive(true);

			// Only x moves, to -210; when the slide ends, OnCheckControl decides whether a
			// new-ability panel comes before input is bound.
			LeanTween.move(rectTransform, new Vector3(-210f, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(OnCheckControl);

			HighLightWeaponSelectors();
			UpdateSelectedWeapon();

			// Shows the player's current data cubes and the needed cost of the selected weapon.
			// The arrow handlers update the needed cost when the selection moves.
			_weaponDCControl.SetCurrentDataCubes(PlayerSettings.Instance.GetSlotDataCubes());
			_weaponDCControl.SetNeededDataCubes(PlayerSettings.Instance.GetWeaponDC(GameCore.Instance.ActiveWeaponMain));

			for (int i = 0; i < _slotsControl.Length; i++)
			{
				_slotsControl[i].OnInitialize();
			}
		}

		private void OnEnableAbilities()
		{
			// Each ability is checked against GameCore.Instance.CurrentLevel; enabled shows the
			// icon and hides its lock, disabled does the opposite.
			bool enabled = GameSettings.Instance.IsJumpEnabled(GameCore.Instance.CurrentLevel);

			_AbilityDimensionGO.SetActive(enabled);
			_AbilityDimensionLockGO.SetActive(!enabled);

			enabled = GameSettings.Instance.IsReverseEnabled(GameCore.Instance.CurrentLevel);

			_AbilityReverseGO.SetActive(enabled);
			_AbilityReverseLockGO.SetActive(!enabled);

			enabled = GameSettings.Instance.IsDriftEnabled(GameCore.Instance.CurrentLevel);

			_AbilityDriftGO.SetActive(enabled);
			_AbilityDriftLockGO.SetActive(!enabled);
		}

		private void HighLightWeaponSelectors()
		{
			// Example: with currentWeaponP1 = 2 and four slots, slots 0, 1 and 3 and their FX are
			// turned off and only slot 2 and its FX are on.
			for (int i = 0; i < weaponSelectTopRowP1.Length; i++)
			{
				if (i != currentWeaponP1)
				{
					weaponSelectTopRowP1[i].SetActive(false);
					weaponSelectFXTopRowP1[i].SetActive(false);
				}
				else
				{
					weaponSelectTopRowP1[i].SetActive(true);
					weaponSelectFXTopRowP1[i].SetActive(true);
				}
			}
		}

		private void UpdateSelectedWeapon()
		{			
			// Indices 0 to 3 map to Basic, Pulse, Flak and Plasma; any other index leaves
			// ActiveWeaponMain unchanged while the text lookups below still use that index.
			switch (currentWeaponP1)
			{
				case 0:
				GameCore.Instance.ActiveWeaponMain = PlayerWeaponManager.PlayerWeaponsTypes.Basic;
				break;

				case 1:
				GameCore.Instance.ActiveWeaponMain = PlayerWeaponManager.PlayerWeaponsTypes.Pulse;
				break;

				case 2:
				GameCore.Instance.ActiveWeaponMain = PlayerWeaponManager.PlayerWeaponsTypes.Flak;
				break;

				case 3:
				GameCore.Instance.ActiveWeaponMain = PlayerWeaponManager.PlayerWeaponsTypes.Plasma;
				break;
			}

			_weaponDescriptionText.text = DimensionDrive.Core.Language.LocalizationManager.Instance.GetTextForKey(_weaponDescriptionTDDs[currentWeaponP1]);

            _weaponNameText.text = DimensionDrive.Core.Language.LocalizationManager.Instance.GetTextForKey(_weaponNameTDDs[currentWeaponP1]);			
		}

		private void OnCheckControl()
		{
			// The checks run in the order jump, reverse, drift, and the first match returns. At
			// most one new-ability panel is shown per opening, because the panel's close callback
			// is OnRegisterControl, not this method. Abilities still unwatched wait for a later
			// opening.
			if (PlayerSettings.Instance.isJumpWatched() == false && GameSettings.Instance.IsJumpEnabled(GameCore.Instance.CurrentLevel))
			{
				_newAbilitiesPanels[0].SetActive(true);
				// A zero-length tween snaps the panel to 0.8 scale, so the bounce to full size
				// starts from there.
				LeanTween.scale(_newAbilitiesPanels[0], new Vector3(0.8f, 0.8f, 0.8f), 0f);
				LeanTween.scale(_newAbilitiesPanels[0], Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBounce).setOnComplete(OnEnableInputPanelJump);

				return;
			}

			if (PlayerSettings.Instance.isReverseWatched() == false  && GameSettings.Instance.IsReverseEnabled(GameCore.Instance.CurrentLevel))
			{
				_newAbilitiesPanels[1].SetActive(true);
				LeanTween.scale(_newAbilitiesPanels[1], new Vector3(0.8f, 0.8f, 0.8f), 0f);
				LeanTween.scale(_newAbilitiesPanels[1], Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBounce).setOnComplete(OnEnableInputPanelReverse);

				return;
			}

			if (PlayerSettings.Instance.isDriftWatched() == false  && GameSettings.Instance.IsDriftEnabled(GameCore.Instance.CurrentLevel))
			{
				_newAbilitiesPanels[2].SetActive(true);
				LeanTween.scale(_newAbilitiesPanels[2], new Vector3(0.8f, 0.8f, 0.8f), 0f);
				LeanTween.scale(_newAbilitiesPanels[2], Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBounce).setOnComplete(OnEnableInputPanelDrift);

				return;
			}

			// No pending ability panel, so input is bound right away.
			OnRegisterControl();
		}

		private void OnEnableInputPanelJump()
		{
			// The watched flag is saved at once, so this panel is not shown again on the next
			// opening.
			PlayerSettings.Instance.SetIJumpAsWwatched();
			PlayerSettings.Instance.SavePlayerSettings(-1);
			SetUpPanel(0);
			DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_AbilityUnlock);
		}

		private void OnEnableInputPanelReverse()
		{
			PlayerSettings.Instance.SetReverseAsWwatched();
			PlayerSettings.Instance.SavePlayerSettings(-1);
			SetUpPanel(1);
			DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_AbilityUnlock);
		}

		private void OnEnableInputPanelDrift()
		{
			PlayerSettings.Instance.SetIDriftAsWwatched();
			PlayerSettings.Instance.SavePlayerSettings(-1);
			SetUpPanel(2);
			DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_AbilityUnlock);
		}

		private void SetUpPanel(int panelNum)
		{
			// Pointing the panel's OnClosePanel at OnRegisterControl means this menu binds its own
			// input only after the panel closes; the panel's own OnRegisterControls is called
			// first.
			_newAbilitiesPanels[panelNum].GetComponent<MMNewAbilityController>().OnClosePanel = OnRegisterControl;
			_newAbilitiesPanels[panelNum].GetComponent<MMNewAbilityController>().OnRegisterControls();	
		}

		private void OnRegisterControl()
		{
			// Earlier bindings are cleared, then the same handlers are bound for both player
			// control IDs. Left and right are each bound to two actions: LEFT_P and LEFT_A_P,
			// RIGHT_P and RIGHT_A_P.
			Input.DDInputManager.Instance.CleanUpInput();
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.LEFT_P, OnArrowLeftPressed, IOController.Instance.Player1ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.RIGHT_P, OnArrowRightPressed, IOController.Instance.Player1ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.LEFT_A_P, OnArrowLeftPressed, IOController.Instance.Player1ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.RIGHT_A_P, OnArrowRightPressed, IOController.Instance.Player1ControlID);

			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.LEFT_P, OnArrowLeftPressed, IOController.Instance.Player2ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.RIGHT_P, OnArrowRightPressed, IOController.Instance.Player2ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.LEFT_A_P, OnArrowLeftPressed, IOController.Instance.Player2ControlID);
			Input.DDInputManager.Instance.AddControl(Input.INPUT_ACTIONS.RIGHT_A_P, OnArrowRightPressed, IOController.Instance.Player2ControlID);
		}

		private void OnAcceptButton()
		{
			// Example: a cost of 5 with 3 data cubes is refused; a sound plays and the bindings
			// stay, so the player can pick another weapon. A cost equal to the cubes held is
			// accepted.
			if (PlayerSettings.Instance.GetWeaponDC(GameCore.Instance.ActiveWeaponMain) > PlayerSettings.Instance.GetSlotDataCubes())
			{
				MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_World_Sel.ToString());
				return;
			}

			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Click_SFX.ToString());

            // Bindings are cleared before the blinds close, and nothing in this class adds them
            // back afterwards.
            Input.DDInputManager.Instance.CleanUpInput();
            OnCloseBlinds();
		}

		private void OnCloseBlinds()
		{
			DDSoundManager.Instance.FadeOutMainMenu();
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, string.Empty));
		}

		private void OnBackButton()
		{
			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Back_SFX.ToString());

            Input.DDInputManager.Instance.CleanUpInput();
            // Slides back to the position saved in Awake; the levels screen is requested and the
            // object hidden only when the tween completes.
            LeanTween.move(rectTransform, new Vector3(originalPosition.x, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);
		}

		private void OnBackTransitionEnded()
		{
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_LEVELS, string.Empty));
			gameObject.SetActive(false);
		}

		private void OnArrowLeftPressed()
		{
			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

			// The move sound plays even at the first weapon, where the index stays at 0 and
			// nothing else changes.
			if (currentWeaponP1 <= 0)
			{
				return;
			}
			
			currentWeaponP1--;

			HighLightWeaponSelectors();
			UpdateSelectedWeapon();

			_weaponDCControl.SetNeededDataCubes(PlayerSettings.Instance.GetWeaponDC(GameCore.Instance.ActiveWeaponMain));
		}

		private void OnArrowRightPressed()
		{
			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

			// Stops at the last slot of weaponSelectTopRowP1; there is no wrap-around, unlike the
			// world selector.
			if (currentWeaponP1 >= weaponSelectTopRowP1.Length - 1)
			{
				return;
			}

			currentWeaponP1++;

			HighLightWeaponSelectors();
			UpdateSelectedWeapon();

			_weaponDCControl.SetNeededDataCubes(PlayerSettings.Instance.GetWeaponDC(GameCore.Instance.ActiveWeaponMain));
		}
	}
}
