using UnityEngine;

namespace ObdaRex
{
    /// <summary>
    /// Base of the game's scripts: a MonoBehaviour with a cached transform and an active flag.
    /// </summary>
    public class TAGameObject : MonoBehaviour
    {
        protected Transform myTransform;
        protected bool isActive;
    }
}
