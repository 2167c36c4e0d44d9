/*
 * Raises CLOSE_BLINDS when called, ending the warp animation's scene.
 */
using ObdaRex;
using UnityEngine;

public class WarpAnimController : TAGameObject {

    public void OnWarpAnimEnding()
    {
        EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, string.Empty));
    }
}
