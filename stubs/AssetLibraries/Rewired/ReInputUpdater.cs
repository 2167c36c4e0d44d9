// Stand-in for Rewired (input): the hidden engine object that polls ReInput every frame, so input events reach
// their delegates whether or not the game created an InputManager.
using UnityEngine;

namespace Rewired.Internal
{
    public sealed class ReInputUpdater : MonoBehaviour
    {
        void Update()
        {
            ReInput.Poll();
        }
    }
}
