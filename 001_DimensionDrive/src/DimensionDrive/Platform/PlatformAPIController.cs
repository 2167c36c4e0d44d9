using UnityEngine;
using ObdaRex;
namespace DimensionDrive.Platform
{
    /// <summary>
    /// Controller that manages the instantiation of platform SDK
    /// </summary>
    public class PlatformAPIController : TAGameObject
    {
        [SerializeField]
        private GameObject _steamAPIPrefab;
        [SerializeField]
        private GameObject _nxAPIPrefab;

        // Use this for initialization
        void Awake()
        {
            //ONLY STEAM VERSION
            if (_steamAPIPrefab != null)
            {
                Instantiate(_steamAPIPrefab);
            }
        }
    }

}
