// Part of the engine stand-in: UnityEngine.Application (data folders, Quit, platform facts) and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The save folder: $DD_SAVE_PATH, else a folder under the temp folder; created on first use.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DD_SAVE_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "DimensionDrive");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(Engine.DataPath, "StreamingAssets"); } }

        public static void Quit() { Engine.QuitRequested = true; }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string graphicsDeviceName { get { return "Stand-in"; } }
    }
}
