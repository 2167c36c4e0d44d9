/*
 * Starts a freshly loaded level. When enabled, it passes the EnemiesLeft and EnemiesRight
 * transforms to EnemyManager. On its first Update it raises ON_LEVEL_LOADED and destroys its own
 * object.
 */
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimenionDrive.Level
{
    public class OnLevelWasLoaded : TAGameObject
    {
        private void OnEnable()
        {
            GameObject goLeft = GameObject.Find("EnemiesLeft");
            GameObject goRight = GameObject.Find("EnemiesRight");
            GameObject goPool = GameObject.Find("EnemyPools");
            // If any of the three objects is missing, enemy loading is skipped, but Update still
            // raises the event.
            if (goLeft == null || goRight == null || goPool == null)
            {
                return;
            }
            EnemyManager.Instance.LoadLevelEnemies(goLeft.transform, goRight.transform);
        }

        private void Awake()
        {
        }

        private void Update()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.ON_LEVEL_LOADED, string.Empty));
            // Destroy takes effect after this frame, so each instance raises the event once.
            Destroy(gameObject);
        }
    }
}
