/*
 * Slides the main menu background sideways with LeanTween, either to fixed x offsets for each menu
 * screen or back to where it started. It also toggles the SpaceWarp object. The component
 * registers itself with MainMenuManager in Awake so other menu code can drive it.
 */
namespace DimensionDrive.Secenes.MainMenu {
	using UnityEngine;
	using ObdaRex;

	public class MMBGControl : TAGameObject {

		[SerializeField]
		private GameObject SpaceWarp;

		private Vector3				originalPosition;
		private RectTransform		BGRectTransform;

		private void	Awake() {
			MainMenuManager.Instance.BGControl = this;
			this.BGRectTransform = this.GetComponent<RectTransform> ();
		}
	
		/// <summary>
		/// The position captured here is the target of OnMoveToCenterPos and supplies y and z for
		/// every other move.
		/// </summary>
		private void	Start() {
			this.originalPosition = this.BGRectTransform.localPosition;
		}

		public void OnMoveToVeraSelected (float transitionTime) {
			this.OnDisableWarp ();
			LeanTween.move (this.BGRectTransform, new Vector3 (-1110.0f, originalPosition.y, originalPosition.z), transitionTime).setEase(LeanTweenType.easeInBack);
		}

		public void OnMoveToSelectModePos (float transitionTime) {
			this.OnDisableWarp ();
			LeanTween.move (this.BGRectTransform, new Vector3 (-900.0f, originalPosition.y, originalPosition.z), transitionTime).setEase(LeanTweenType.easeInBack);
		}

		public void OnMoveToCenterPos (float transitionTime) {
			LeanTween.move (this.BGRectTransform, this.originalPosition, transitionTime).setEase(LeanTweenType.easeOutBack);
		}

		public void OnMoveToHyperSpacePos (float transitionTime) {
			LeanTween.move (this.BGRectTransform, new Vector3 (-1300.0f, originalPosition.y, originalPosition.z), transitionTime).setEase(LeanTweenType.easeInBack);
		}

		public void OnEnableWarp () {
			this.SpaceWarp.SetActive (true);
		}

		public void OnDisableWarp () {
			this.SpaceWarp.SetActive (false);
		}
	}
}
