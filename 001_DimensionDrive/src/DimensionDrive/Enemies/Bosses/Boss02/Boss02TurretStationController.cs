/*
 * Drives one turret station that holds several turret objects but shows one at a time.
 * OnShowTurret records which turret to use and swings the hatch pieces to an X rotation of 50.
 * When the first piece's tween completes, it activates that turret and starts its controller.
 * OnCloseTurret asks the same controller to stop; from its callback the turret is hidden and the
 * pieces swing back to 0. currentTurret links these calls, so closing and destroying act on the
 * last turret shown, or on turret 0 before any.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Enemies.Bosses.Boss02.Turrets;


namespace DimensionDrive.Enemies.Bosses.Boss02
{
    public class Boss02TurretStationController : TAGameObject
    {
        [SerializeField]
        private GameObject[] _resetableObjects;
        [SerializeField]
        private GameObject[] turretGO;
        [SerializeField]
        private GameObject openAnimationGO;

        [SerializeField]
        private GameObject ArtGO;

        private ITurretController[] turretControllers;
        private int currentTurret;

        private Vector3[] _initialPositions;
        private Quaternion[] _initialRotations;

        void Awake()
        {
            turretControllers = new ITurretController[turretGO.Length];
            for (int i = 0; i < turretControllers.Length; i++)
            {
                // Controllers are fetched before the turrets are deactivated, because
                // GetComponentInChildren skips inactive objects by default.
                turretControllers[i] = turretGO[i].GetComponentInChildren<ITurretController>();
                turretGO[i].SetActive(false);
            }

            _initialPositions = new Vector3[_resetableObjects.Length];
            _initialRotations = new Quaternion[_resetableObjects.Length];
            for (int i = 0; i < _resetableObjects.Length; i++)
            {
                _initialPositions[i] = _resetableObjects[i].transform.position;
                _initialRotations[i] = _resetableObjects[i].transform.rotation;
            }
        }
        private void Start()
        {
            currentTurret = 0;
        }
        private void Show()
        {
            OnShowTurret();
        }
        private void Hide()
        {
            OnCloseTurret();
        }
        /// <summary>
        /// turret_num must index turretGO; OnShowTurret(2) on a station with three turrets, for
        /// example, shows turretGO[2].
        /// </summary>
        public void OnShowTurret(int turret_num = 0)
        {
            currentTurret = turret_num;
            for (int i = 0; i < _resetableObjects.Length; i++)
            {
                if (i == 0)
                {
                    // Only piece 0's tween calls OnOpenAnimationEnded, so the turret starts once
                    // however many pieces move.
                    LeanTween.rotateX(_resetableObjects[i], 50, 1).setOnComplete(OnOpenAnimationEnded).setEase(LeanTweenType.easeOutElastic);

                }
                else
                {
                    LeanTween.rotateX(_resetableObjects[i], 50, 1).setEase(LeanTweenType.easeOutElastic);
                }
            }
        }
        private void OnOpenAnimationEnded()
        {
            turretGO[currentTurret].SetActive(true);
            turretControllers[currentTurret].OnStart();
        }

        public void OnCloseTurret()
        {
            // The hatch does not close until the controller calls OnCloseTurretEnded back.
            turretControllers[currentTurret].OnStopTurret(OnCloseTurretEnded);

        }
        private void OnCloseTurretEnded()
        {
            turretGO[currentTurret].SetActive(false);
            for (int i = 0; i < _resetableObjects.Length; i++)
            {
                LeanTween.rotateX(_resetableObjects[i], 0, 1).setEase(LeanTweenType.easeOutElastic);
            }
        }
        private void OnCloseAnimationEnded()
        {
            for (int i = 0; i < _resetableObjects.Length; i++)
            {
                _resetableObjects[i].transform.position = _initialPositions[i];
                _resetableObjects[i].transform.rotation = _initialRotations[i];
            }
        }

        /// <summary>
        /// Called by Boss02Controller's teardown: it destroys the current turret, hides ArtGO, and
        /// plays a small explosion with shake and sound at the station.
        /// </summary>
        public void OnDestroyTurret()
        {
            turretControllers[currentTurret].OnDestroyTurret();
            ArtGO.SetActive(false);
            CameraManager.Instance.AddSEnemyExplosionShake();
            DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Small);
            ExplosionsManager.Instance.AddSmallExplosion(this.transform.position, Quaternion.identity);

        }

    }
}
