/*
 * Caches, in Awake, the world rotations of this object, of each cannon and of the optional fire
 * ball. OnResetCannons restores those rotations and hides the fire ball, and Boss04Step2Controller
 * calls it on reset and before every attack so each attack starts from the same aim.
 */
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss04
{
    public class Boss04Step2CannonsController : TAGameObject
    {
        [SerializeField]
        GameObject[] _cannons = null;

        [SerializeField]
        GameObject _fireBall = null;

        Quaternion[] _cannonsRot = null;

        Quaternion _fireBallRot = Quaternion.identity;

        Quaternion _originalRot = Quaternion.identity;
        private void Awake()
        {
            _originalRot = transform.rotation;

            // The cached rotations are world rotations, and the restore writes them back the same
            // way.
            _cannonsRot = new Quaternion[_cannons.Length];
            for (int i = 0; i < _cannons.Length; i++)
            {
                _cannonsRot[i] = _cannons[i].transform.rotation;
            }

            if (_fireBall != null)
            {
                _fireBallRot = _fireBall.transform.rotation;
            }
        }

        public  void OnResetCannons()
        {
            transform.rotation = _originalRot;

            for (int i = 0; i < _cannons.Length; i++)
            {
                _cannons[i].transform.rotation = _cannonsRot[i];
            }

            // The fire ball is optional. Without one, only the cannons and the root are restored.
            if (_fireBall == null)
            {
                return;
            }
            _fireBall.transform.rotation = _fireBallRot;
            _fireBall.SetActive(false);
             
        }
    }
}
