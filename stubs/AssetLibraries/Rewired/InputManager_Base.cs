// Stand-in for Rewired (input): InputManager_Base, the MonoBehaviour the game's Rewired.InputManager derives from.
// Awake asks the subclass for the platform and external tools and starts ReInput; Update polls it (ReInput polls
// once a frame, so its own hidden updater and this one do not double the events).
using Rewired.Platforms;
using Rewired.Utils.Interfaces;
using UnityEngine;

namespace Rewired
{
    public abstract class InputManager_Base : MonoBehaviour
    {
        protected EditorPlatform editorPlatform;
        protected Platform platform;
        protected WebplayerPlatform webplayerPlatform;
        protected bool isEditor;

        protected abstract void DetectPlatform();
        protected abstract void CheckRecompile();
        protected abstract IExternalTools GetExternalTools();

        protected virtual void Awake()
        {
            DetectPlatform();
            CheckRecompile();
            GetExternalTools();
            ReInput.Ready();
        }

        protected virtual void Update()
        {
            ReInput.Poll();
        }
    }
}

namespace Rewired.Platforms
{
    public enum Platform { Unknown = 0, Windows = 1 }
    public enum EditorPlatform { None = 0 }
    public enum WebplayerPlatform { None = 0 }
}

namespace Rewired.Utils.Interfaces
{
    // The engine-side helpers the library is handed by its InputManager.
    public interface IExternalTools
    {
    }
}

namespace Rewired.Utils
{
    public class ExternalTools : Rewired.Utils.Interfaces.IExternalTools
    {
    }
}
