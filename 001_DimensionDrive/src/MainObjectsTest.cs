/*
 * Initialises the game settings, then applies them, when this object awakes.
 */
using DimensionDrive.Core.Configuration;
using UnityEngine;

public class MainObjectsTest : MonoBehaviour
{
	void Awake ()
	{
        GameSettings.Instance.OnInitialize();
        GameSettings.Instance.ApplyGameSettings();
	}


	
}
