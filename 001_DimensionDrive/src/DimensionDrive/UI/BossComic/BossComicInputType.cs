/*
 * Shows only the boss comic prompt that matches PC input: the keyboard prompt when the keyboard is
 * main, the controller prompt otherwise. The _NXInput and _PS4Input objects are always hidden.
 * BossComicController calls this each time the comic starts.
 */
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.UI.BossComic
{
	public class BossComicInputType : TAGameObject
	{
		[SerializeField]
		private GameObject _NXInput;
		
		[SerializeField]
		private GameObject _PCControllerInput;
		
		[SerializeField]
		private GameObject _PCKeyboardInput;

		[SerializeField]
		private GameObject _PS4Input;

		public void OnInitialize ()
		{
			_NXInput.SetActive (false);
			_PCControllerInput.SetActive (IOController.Instance.IsKeyboardMain ? false : true);
			_PCKeyboardInput.SetActive (IOController.Instance.IsKeyboardMain ? true : false);
			_PS4Input.SetActive(false);
		}
	}
}
