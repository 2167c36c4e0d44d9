/*
 * Base class that gives a MonoBehaviour type T one shared instance. The instance is found in the
 * scene, or created on demand when the cached one is missing or destroyed.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Core
{
    public class SingletonAsComponent<T> : MonoBehaviour
        where T : SingletonAsComponent<T>
    {
        private static T instance;

        protected static SingletonAsComponent<T> SingletonInstance
        {
            get
            {
                // Unity's bool conversion treats a destroyed object as false, so a destroyed
                // instance triggers a new lookup.
                if (!instance)
                {
                    T[] objects = FindObjectsOfType(typeof(T)) as T[];
                    if (objects != null)
                    {
                        if (objects.Length == 1)
                        {
                            instance = objects[0];
                            return instance;
                        }
                        // When duplicates exist, all of them are destroyed and a fresh one is
                        // created below, so none of the scene copies is kept.
                        if (objects.Length > 1)
                        {
                            Debug.LogError("Already one singleton of " + typeof(T).Name + " in this scene. Only 1 singleton at the time :)");
                            for (int ii = 0; ii < objects.Length; ii++)
                            {
                                T _go = objects[ii];
                                Destroy(_go.gameObject);
                            }
                        }
                    }

                    // Reached when none or several were found; the new object is named after T and
                    // survives scene loads.
                    GameObject go = new GameObject(typeof(T).Name, new Type[] { typeof(T) });
                    instance = go.GetComponent<T>();

                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
            set
            {
                // A value that is not a T clears the cache to null.
                instance = value as T;
            }
        }
    }
}
