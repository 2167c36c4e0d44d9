using UnityEngine;

/// <summary>
/// Add this script to a meta-gameobject in a scene-file to exit it from builds
/// The game will close itself after [timeToExit] seconds
/// </summary>
public class ExitSceneControl : ObdaRex.TAGameObject
{
    /// <summary>
    /// The delay is in seconds and is read only once, in Start. At 0 the game quits on the first
    /// timer tick.
    /// </summary>
    public float timeToExit = 0f;

    private void Start()
    {
        ObdaRex.Timer timer = new ObdaRex.Timer(timeToExit, false, (OnExit)); //set your timer according to your requirements
        StartCoroutine(timer.Start());
    }

    void OnExit()
    {
        Application.Quit();
    }
}
