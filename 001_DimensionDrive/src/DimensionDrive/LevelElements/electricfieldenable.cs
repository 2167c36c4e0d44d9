/*
 * Turns on a set of electric fields when a top camera collider enters this trigger, and takes part
 * in GameLogic's reset cycle. Activation registers the object with GameLogic. OnInitializeBase
 * then switches the fields off, restores both transforms to their Awake positions, hides the
 * container and unregisters. Level-end events also switch the fields off, but leave positions,
 * container and registration as they are.
 */
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Weapons.Enemies.EnemyWeaponsControl;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.LevelElements
{
    public class ElectricFieldEnable : TAGameObject, IInitializableObject
    {
        [SerializeField] private GameObject ElectricFieldContainer;
        [SerializeField] private Transform LTransform;
        [SerializeField] private Transform RTransform;
        [SerializeField]private ElectricFieldControl[] _fieldControl;
        [SerializeField] private FollowGameCams _gameCams;

        private Vector3 initLPosition;
        private Vector3 initRPosition;

        private void Awake()
        {
            // Local positions are captured once so that OnInitializeBase can put both transforms
            // back.
            initLPosition = LTransform.localPosition;
            initRPosition = RTransform.localPosition;

            EventManager.Instance.AddEventListener(Globals.ANIM_END_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.LEVEL_ENDED, OnEvent);
        }

        private void OnEvent(EventType evt)
        {
            for (int i = 0; i < _fieldControl.Length; i++)
            {
                _fieldControl[i].IsFieldEnabled = false;
            }
        }

        public void OnInitializeBase()
        {
            for (int i = 0; i < _fieldControl.Length; i++)
            {
                _fieldControl[i].IsFieldEnabled = false;
            }
            LTransform.localPosition = initLPosition;
            RTransform.localPosition = initRPosition;
            ElectricFieldContainer.SetActive(false);
            // Unregistering here means a reset undoes an activation once, until the next matching
            // trigger registers the object again.
            GameLogic.Instance.UnRegisterInitializableObject(this);
        }

        /// <summary>
        /// Only the two top camera colliders enable the fields, but _gameCams.OnInitialize runs for
        /// any collider that enters.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {
            if (other.name.Equals("LTopCameraCollider") || other.name.Equals("RTopCameraCollider"))
            {
                GameLogic.Instance.RegisterInitializableObject(this);
                ElectricFieldContainer.SetActive(true);
                for (int i = 0; i < _fieldControl.Length; i++)
                {
                    _fieldControl[i].IsFieldEnabled = true;
                }
            }

            _gameCams.OnInitialize();
        }
    }
}
