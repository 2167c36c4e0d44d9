/*
 * Removes its own game object as soon as the object wakes.
 */
using UnityEngine;

namespace MyNamespaceHere
{
    public class SwitchCustomController : MonoBehaviour
    {
        private void Awake()
        {
            Destroy(gameObject);
        }
    }
}
