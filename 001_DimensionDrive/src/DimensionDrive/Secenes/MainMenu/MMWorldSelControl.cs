/*
 * Drives the main-menu world carousel. The panel slides in, the world shown is derived from the
 * highest enabled level, and that world's icon zooms up before MM_SHOW_LEVELS is raised with its
 * number. Coming back from level select, OnBackFromLevelSelect shrinks the icon, restores the
 * carousel and binds arrows, accept and back for both players after a short delay. The arrows
 * rotate icon positions one slot and wrap worldSelected around. Back slides the panel out and
 * raises MM_SHOW_DIFFS. worldSelected is 1-based and indexes every per-world array as
 * worldSelected - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;


using DarkTonic.MasterAudio;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Core;
using DimensionDrive.Core.Language;

namespace DimensionDrive.Secenes.MainMenu
{
    /// <summary>
    /// Mm world sel control.
    /// </summary>
    public class MMWorldSelControl : TAGameObject
    {
        #region UNITY_EDITOR
        [SerializeField] private float TransitionTime = 1f;

		[SerializeField] private GameObject InfoPanel = null;
		[SerializeField] private Animator InfoAnimator = null;

		[SerializeField] private GameObject LeftArrow = null;
		[SerializeField] private GameObject RightArrow = null;

		[SerializeField] private GameObject PlanetRing = null;

		/// <summary>
		/// Icons form a rotating carousel; OnResetWorldsIcons hard-codes indices 0 to 2, so at
		/// least three icons are needed.
		/// </summary>
		[SerializeField] private RectTransform[] worldsIcons = null;

		[SerializeField] private TextLocalizer WorldTitle = null;
		/// <summary>
		/// Per-world keys indexed by worldSelected - 1; each title, subtitle, name and description
		/// array needs as many entries as worldsIcons.
		/// </summary>
		[SerializeField] private string[] WorldTitleTDDs = null;
		[SerializeField] private TextLocalizer WorldSubtitle = null;
		[SerializeField] private string[] WorldSubTitleTDDs = null;
		[SerializeField] private TextLocalizer PlanetName = null;
		[SerializeField] private string[] PlanetNameTDDs = null;
		[SerializeField] private TextLocalizer PlanetDescription = null;
		[SerializeField] private string[] PlanetDescriptionTDDs = null;
        [SerializeField] private GameObject worldDescritionGO = null;
        #endregion

        private RectTransform rectTransform;

        private Vector3 originalPosition;
        /// <summary>
        /// Icon positions as they stood in Awake; OnResetWorldsIcons rebuilds every layout from
        /// this copy rather than from the moving icons.
        /// </summary>
        private Vector3[] iconsOriginalPositions;

        /// <summary>
        /// 1-based world number. It is 0 only after Start and before the first
        /// OnEnableWorldSelection; OnWorldZoomIn treats that as unset.
        /// </summary>
        private int worldSelected;

        private void Awake()
        {
            MainMenuManager.Instance.WorldSelectionControl = this;

            rectTransform = GetComponent<RectTransform>();
            originalPosition = rectTransform.localPosition;

            // Positions are captured only while the cache is null, before any tween has moved the
            // icons.
            if (iconsOriginalPositions == null)
            {
                iconsOriginalPositions = new Vector3[worldsIcons.Length];

                for (int i = 0; i < worldsIcons.Length; i++)
                {
                    iconsOriginalPositions[i] = worldsIcons[i].localPosition;
                }
            }
        }

		private void Start()
		{
			worldSelected = 0;

			LeftArrow.SetActive(false);
			RightArrow.SetActive(false);

			if (GameCore.Instance.IsMainMenu)
			{
				gameObject.SetActive(false);
			}
		}

        public void OnEnableWorldSelection()
        {
            worldDescritionGO.SetActive(false);

            gameObject.SetActive(true);
            // Only x goes to 0. When the slide ends, OnInTransitionEnded zooms straight into the
            // selected world without waiting for input.
            LeanTween.move(rectTransform, new Vector3(0f, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(OnInTransitionEnded);

			// Clamps the value into the 1-based range before OnResetWorldsIcons and OnUpdateTexts use it.
			worldSelected = GameSettings.Instance.LevelsConf.GetWorldForLevel(PlayerSettings.Instance.GetMaxLevelEnabled());

			// Example: with three icons, a computed world of 5 becomes 3 and a world of 0 becomes
			// 1.
			if (worldSelected > worldsIcons.Length)
			{
				worldSelected = worldsIcons.Length;
			}
			else if (worldSelected < 1)
			{
				worldSelected = 1;
			}

			OnResetWorldsIcons();
			OnUpdateTexts();
        }

        private void OnInTransitionEnded()
        {
			PlanetRing.SetActive(true);
			InfoPanel.SetActive(true);

			InfoAnimator.Play("InfoPanel2_SHOW", -1);

			// Because the zoom starts immediately, arrows and accept are not bound on the way in.
			// OnRegisterControl is reached only through OnBackTransitionEnded, after returning
			// from level select.
			OnWorldZoomIn();
        }

        public void OnBackFromLevelSelect()
        {
            OnResetWorldsIcons();
            worldDescritionGO.SetActive(false);
            // Only the scale goes back to 1 here; OnResetWorldsIcons has already restored the
            // positions.
            LeanTween.scale(worldsIcons[worldSelected - 1], new Vector3(1f, 1f, 1f), 0.25f).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);
        }

        private void OnBackTransitionEnded()
        {
            OnUpdateTexts();

            PlanetRing.SetActive(true);
            InfoPanel.SetActive(true);

            InfoAnimator.Play("InfoPanel2_SHOW", -1);

            // OnRegisterControl is handed to a Timer coroutine with 0.2f rather than called
            // directly, so the bindings come after the panel is shown.
            StartCoroutine(new Timer(0.2f, false, OnRegisterControl).Start());

            // Reactivates the icons that OnWorldZoomIn hid.
            for (int i = 0; i < worldsIcons.Length; i++)
            {
                worldsIcons[i].gameObject.SetActive(true);
            }
        }

		private void OnRegisterControl()
		{
			LeftArrow.SetActive(true);
			RightArrow.SetActive(true);

			// Earlier bindings are cleared, then the same handlers are bound for both player IDs,
			// with two actions for each arrow direction.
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
            Input.DDInputManager.Instance.CleanUpInput();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

			// OnWorldZoomIn clears bindings itself because it is also reached from
			// OnInTransitionEnded, where nothing cleared them.
			OnWorldZoomIn();
        }

		private void OnWorldZoomIn()
		{
			Input.DDInputManager.Instance.CleanUpInput();

			LeftArrow.SetActive(false);
			RightArrow.SetActive(false);

			// A value of 0 or less, which only occurs after Start, is recomputed from the highest
			// enabled level and capped at the icon count.
			if (worldSelected <= 0)
			{
				worldSelected = GameSettings.Instance.LevelsConf.GetWorldForLevel(PlayerSettings.Instance.GetMaxLevelEnabled());

				if (worldSelected > worldsIcons.Length)
				{
					worldSelected = worldsIcons.Length;
				}
			}

			for (int i = 0; i < worldsIcons.Length; i++)
			{
				// Only the selected icon, at index worldSelected - 1, stays visible.
				if (i != worldSelected - 1)
				{
					worldsIcons[i].gameObject.SetActive(false);
				}
			}

			PlanetRing.SetActive(false);
			
			// The move and the scale share the 0.25 duration; only the scale tween's completion
			// raises the event.
			LeanTween.move(worldsIcons[worldSelected - 1], new Vector3(350f, -100f, 200f), 0.25f).setEase(LeanTweenType.easeInBack);
			LeanTween.scale(worldsIcons[worldSelected - 1], new Vector3(1.4f, 1.4f, 1.25f), 0.25f).setEase(LeanTweenType.easeInBack).setOnComplete(OnSelectWorldTransitionEnded);
		}

		private void OnSelectWorldTransitionEnded()
		{
			// The world number travels as a string payload, for example "2" for the second world.
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_LEVELS, worldSelected.ToString()));
		}

        private void OnBackButton()
        {
            Input.DDInputManager.Instance.CleanUpInput();
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());

            // Tweens back to the full original position captured in Awake, reversing the slide-in.
            LeanTween.move(rectTransform, originalPosition, TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnOutTransitionEnded);
        }

        private void OnOutTransitionEnded()
        {
            OnResetWorldsIcons();
			EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_DIFFS, string.Empty));
            InfoPanel.SetActive(false);
			LeftArrow.SetActive(false);
			RightArrow.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Every icon first returns to its own captured position. Icons 0 to 2 are then rotated so
        /// the selected world's icon sits at icon 0's original spot. Example: worldSelected = 2
        /// puts icon 1 at position 0, icon 2 at position 1 and icon 0 at position 2. A value of 1
        /// keeps the original layout, and any other value puts icon 2 at position 0.
        /// </summary>
        private void OnResetWorldsIcons()
        {
            for (int i = 0; i < worldsIcons.Length; i++)
            {
                worldsIcons[i].localPosition = iconsOriginalPositions[i]; 
            }

            worldsIcons[0].localPosition = worldSelected == 1 ? iconsOriginalPositions[0] : worldSelected == 2 ? iconsOriginalPositions[2] : iconsOriginalPositions[1];
            worldsIcons[1].localPosition = worldSelected == 1 ? iconsOriginalPositions[1] : worldSelected == 2 ? iconsOriginalPositions[0] : iconsOriginalPositions[2];
            worldsIcons[2].localPosition = worldSelected == 1 ? iconsOriginalPositions[2] : worldSelected == 2 ? iconsOriginalPositions[1] : iconsOriginalPositions[0];
        }

        private void OnArrowLeftPressed()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Move_World_Sel.ToString());

            // Each icon tweens over 0.05 to the current position of the next icon, and the last
            // icon takes icon 0's. The layout shifts one slot. Example from world 1: icon 2 lands
            // on icon 0's spot and worldSelected wraps from 1 to Length (3 with three icons),
            // matching OnResetWorldsIcons.
            Vector3 temp = worldsIcons[0].transform.localPosition;

            for (int i = 0; i < worldsIcons.Length; i++)
            {
                Vector3 aux = i != worldsIcons.Length - 1 ? worldsIcons[i+1].transform.localPosition : temp;

                LeanTween.moveLocal(worldsIcons[i].gameObject, aux, 0.05f);
            }

            worldSelected--;

			if (worldSelected == 0)
			{
                worldSelected = worldsIcons.Length;
			}

            OnUpdateTexts();
        }

        private void OnArrowRightPressed()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Move_World_Sel.ToString());

            // Mirror of the left step: each icon takes the previous icon's current position and
            // icon 0 takes the last icon's. worldSelected then rises and wraps from Length back to
            // 1.
            Vector3 temp = worldsIcons[worldsIcons.Length - 1].transform.localPosition;

            for (int i = worldsIcons.Length - 1; i >= 0; i--)
            {
                Vector3 aux = i == 0 ? temp : worldsIcons[i-1].transform.localPosition;

                LeanTween.moveLocal(worldsIcons[i].gameObject, aux, 0.05f);
            }

            worldSelected++;

            if (worldSelected > worldsIcons.Length)
            {
                worldSelected = 1;
            }

            OnUpdateTexts();
        }

        private void OnUpdateTexts()
        {
			// Keys are read at worldSelected - 1, so worldSelected must lie in 1..Length and each
			// key array must be at least that long.
			WorldTitle.Text = WorldTitleTDDs[worldSelected - 1];
            WorldSubtitle.Text = WorldSubTitleTDDs[worldSelected - 1];
			PlanetDescription.Text = PlanetDescriptionTDDs[worldSelected - 1];
            PlanetName.Text = PlanetNameTDDs[worldSelected - 1];
        }
    }
}
