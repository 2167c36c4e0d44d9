/*
 * Keeps its GameObject alive across scene loads once Start has run.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using ObdaRex;

namespace DimensionDrive.Audio
{
    public class PlaylistInitialization : TAGameObject
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
