using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DimensionDrive.Tests
{
    /// <summary>
    /// Gives each test a fresh engine and an empty save folder of its own.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected GameTest()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "dd-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DD_SAVE_PATH", SaveFolder);
            Engine.DataPath = AppContext.BaseDirectory;
            Engine.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }
}
