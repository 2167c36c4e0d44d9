// The start program: does the engine's part and no more. It points the engine stand-in at the shipped
// data, creates the boot object with SplashController (and the blank logo its inspector field holds),
// and runs the engine loop until Application.Quit or the time limit given as --run-seconds N.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 30f;
        int at = Array.IndexOf(args, "--run-seconds");
        if (at >= 0 && at + 1 < args.Length)
            seconds = float.Parse(args[at + 1], CultureInfo.InvariantCulture);

        Engine.DataPath = AppContext.BaseDirectory;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Scene loaded: " + scene.name + " (" + mode + ")");

        // The boot scene: the splash object, its logo, set up as the scene file would before Awake.
        GameObject logo = new GameObject("Logo");
        GameObject boot = new GameObject("Splash");
        boot.SetActive(false);
        SplashController splash = boot.AddComponent<SplashController>();
        typeof(SplashController).GetField("_imgLogo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(splash, logo);
        boot.SetActive(true);

        bool quit = Engine.Run(seconds);
        Debug.Log(quit ? "Application quit." : "Time limit reached after " + seconds + " s.");
        return 0;
    }
}
