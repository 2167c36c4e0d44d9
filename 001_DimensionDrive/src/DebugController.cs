/*
 * Debug-only keyboard shortcuts. In a non-debug build the component destroys its own GameObject on
 * Awake. Otherwise, every frame, F4 or F5 sets the time scale to 1 or 2, and F6 or F7 turns both
 * players' IsGoodModeEnabled on or off.
 */
using DimensionDrive.Core.Configuration;
using UnityEngine;

public class DebugController : MonoBehaviour
{
    #region UNITY_METHODS

    private void Awake()
    {
        if (!GameSettings.Instance.IsDebugBuild())
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    private void Update ()
	{
	    // Because this is an else-if chain, only the first held key in F4, F5, F6, F7 order takes
	    // effect in a frame.
	    if (Input.GetKey(KeyCode.F4))
	    {
	        Time.timeScale = 1f;
	    }
	    else if (Input.GetKey(KeyCode.F5))
	    {
	        Time.timeScale = 2f;
	    }
	    else if (Input.GetKey(KeyCode.F6))
	    {
	        GameCore.Instance.player1.IsGoodModeEnabled = true;
	        GameCore.Instance.player2.IsGoodModeEnabled = true;
	    }
	    else if (Input.GetKey(KeyCode.F7))
	    {
	        GameCore.Instance.player1.IsGoodModeEnabled = false;
	        GameCore.Instance.player2.IsGoodModeEnabled = false;
	    }
	}

    #endregion
}
