/*
 * Removes its own game object at startup unless the game reports a development build.
 */
using ObdaRex;
using UnityEngine;

public class BuildTextControl : TAGameObject
{

	private void Awake ()
	{
		if (!GameCore.Instance.IsDevBuild) {
			Destroy (gameObject);
		}
	}
}
