using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DimensionDrive.Tests
{
    /// <summary>
    /// Gives each test a fresh engine, fresh game singletons and an empty save folder of its own.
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
            // Plain singletons (a static field of the class's own type) start again as in a new run.
            foreach (Type type in typeof(GameCore).Assembly.GetTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                    if (field.FieldType == type && !field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
                        field.SetValue(null, null);
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }

        /// <summary>
        /// Adds a script the way a scene holds it: its inspector fields are set before it wakes.
        /// </summary>
        protected static T Make<T>(string name, params object[] fieldsAndValues) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T script = go.AddComponent<T>();
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                SetField(script, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            go.SetActive(true);
            return script;
        }

        protected static void SetField(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(name);
        }

        protected static void Run(float seconds)
        {
            Engine.Run(seconds, 1f / 30f);
        }
    }
}
