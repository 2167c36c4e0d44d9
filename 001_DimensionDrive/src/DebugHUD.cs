/*
 * Shows a frame readout in dev builds only. Outside dev builds it destroys itself. Otherwise it
 * rebuilds a smoothed fps, frame-time and screen-size string every frame and logs that string
 * every quarter second.
 */
using System;
using ObdaRex;
using UnityEngine;

public class DebugHUD : TAGameObject
{
    private float deltaTime;

    private int width;

    private int height;

    private string debugLog;

    private float msec;

    private float fps;

    private void Awake()
    {
        if (!GameCore.Instance.IsDevBuild)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void Start()
    {
        InvokeRepeating("UpdateLog", 0.25f, 0.25f);
    }

    private void Update()
    {
        // An exponential moving average with weight 0.1 damps spikes: from 0.016 s, a 0.026 s
        // frame moves the average to 0.017 s; fps and ms are both derived from this average.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        width = Screen.width;
        height = Screen.height;
        msec = deltaTime * 1000f;
        fps = 1f / deltaTime;
        debugLog = string.Format("{1:0.} fps\n", 1, fps);
        debugLog += string.Format("{0:0.0} ms", msec);
        DebugHUD debugHUD = this;
        debugHUD.debugLog += "\nWidth: " + width + " Height: " + height;
    }

    private void UpdateLog()
    {
        Debug.Log(debugLog);
    }
}
