/*
 * Controls one boss core: its doors, energy bar, hit flash and collider. Hits arrive through
 * EnemyCollisionControl and are passed to OnPlayerBullets, set by Boss02Controller, only while the
 * core is open (isActive). The open and close event names set in the inspector swing the doors
 * with LeanTween and toggle isActive. OnDisolvePart closes the doors and plays the disappear
 * animation, after which OnResetObj restores the rest pose. OnInitialize must run before any of
 * this, since it wires collisions, records that pose and adds the event listeners.
 */
using UnityEngine;
using ObdaRex;

using System;

using DimensionDrive.Enemies;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
    public class Boss02CoreController : TAGameObject
    {
        [SerializeField]
        private GameObject[] _resetableObjects;
        [SerializeField]
        private GameObject[] _coreDoors;
        [SerializeField]
        private int _doorsDirection;
        [SerializeField]
        private GameObject _energyBar;
        [SerializeField]
        private GameObject _ballFX;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private MeshFlashController[] _meshFlashControllers;
        /// <summary>
        /// Copies of each flash mesh's material, taken in Awake; OnResetMaterial puts them back.
        /// </summary>
        private Material[] _meshMaterials;
        [SerializeField]
        private EnemyCollisionControl _enemyColControl;
        [SerializeField]
        private MeshCollider _meshCollider;

        [SerializeField]
        private string _openEvent;
        [SerializeField]
        private string _closeEvent;

        public Action OnPlayerBullets { get; set; }
        private Vector3[] _initialPositions;
        private Quaternion[] _initialRotations;

        void Awake()
        {
            // The inspector list is replaced by every MeshFlashController found under this object,
            // so the material copies line up with it index by index.
            _meshFlashControllers = this.gameObject.GetComponentsInChildren<MeshFlashController>();
            _meshMaterials = new Material[_meshFlashControllers.Length];
            for(int i = 0; i < _meshFlashControllers.Length; i++)
            {
                _meshMaterials[i] = new Material(_meshFlashControllers[i].gameObject.GetComponent<Renderer>().material);
            }
            _ballFX = Utils.getChildGameObject(gameObject, "core fx");
        }
        public void OnInitialize()
        {

            this.isActive = false;
            _enemyColControl.Initialize(OnPlayerBulletsCallback, null, OnPlayerCollision, null, null, this.gameObject.transform, null, null, null);

            // World-space pose of each resettable object at this moment, restored by OnResetObj,
            // which therefore needs OnInitialize to have run.
            _initialPositions = new Vector3[_resetableObjects.Length];
            _initialRotations = new Quaternion[_resetableObjects.Length];
            for(int i = 0; i < _resetableObjects.Length; i++)
            {
                _initialPositions[i] = _resetableObjects[i].transform.position;
                _initialRotations[i] = _resetableObjects[i].transform.rotation;
            }

            EventManager.Instance.AddEventListener(_openEvent, OnEvent);
            EventManager.Instance.AddEventListener(_closeEvent, OnEvent);
        }

        private void Start()
        {
           
        }
        /// <summary>
        /// Hits on a closed core are ignored entirely: no flash and no damage report.
        /// </summary>
        void OnPlayerBulletsCallback()
        {
            if (!this.isActive)
                return;

            for(int i = 0; i < _meshFlashControllers.Length; i++)
            {
                _meshFlashControllers[i].OnStartFlash();
            }

            if(OnPlayerBullets != null)
            {
                OnPlayerBullets();
            }


        }
        /// <summary>
        /// An open core's doors close over 0.5 s, and only door 0's tween calls OnDisolve, so it
        /// runs once; a closed core waits on a Timer of 0.6 instead. Door 0 turns by 80 ×
        /// _doorsDirection and the others by the negated amount, so a direction of 1 gives +80 and
        /// −80. Clearing isActive at the end stops further hits from counting.
        /// </summary>
        public void OnDisolvePart()
        {
            _energyBar.SetActive(false);
            _animator.enabled = false;
            if (isActive)
            {

                for (int i = 0; i < _coreDoors.Length; ++i)
                {
                    if (i == 0)
                    {
                        LeanTween.rotateAround(_coreDoors[i], Vector3.right, 80 * ((i == 0) ? _doorsDirection : _doorsDirection * -1), 0.5f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnDisolve);
                    }
                    else
                    {
                        LeanTween.rotateAround(_coreDoors[i], Vector3.right, 80 * ((i == 0) ? _doorsDirection : _doorsDirection * -1), 0.5f).setEase(LeanTweenType.easeOutElastic);

                    }
                }
            }
            else
            {
                StartCoroutine(new Timer(0.6f, false, OnDisolve).Start());
            }
            this.isActive = false;
        }

        /// <summary>
        /// Plays the disappear animation and resets the pose after a Timer of 2. Unity cannot run
        /// coroutines on an inactive GameObject, so in that case the reset happens at once.
        /// </summary>
        private void OnDisolve()
        {
            _animator.enabled = true;

            _animator.Play("Boss2_core_dissappear");
            if (gameObject.activeSelf)
            {
                StartCoroutine(new Timer(2, false, OnResetObj).Start());
            }
            else
            {
                OnResetObj();
            }
            _meshCollider.enabled = false;
        }

        /// <summary>
        /// Also called directly by Boss02Controller.OnInitializeBase.
        /// </summary>
        public void OnResetObj()
        {

            _meshCollider.enabled = false;
            _energyBar.SetActive(false);
            _animator.enabled = false;
            this.isActive = false;

            for (int i = 0; i < _resetableObjects.Length; i++)
            {
                _resetableObjects[i].transform.position = _initialPositions[i];
                _resetableObjects[i].transform.rotation = _initialRotations[i];
            }
        }
        /// <summary>
        /// Contact with the player is reported as PLAYER_COL_ENV, with the player number as text.
        /// </summary>
        void OnPlayerCollision(int playerNum)
        {

            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_COL_ENV, playerNum.ToString()));
        }

        private void OnReset()
        {
            _energyBar.SetActive(false);
        }
        private void OnEvent(EventType evt)
        {

            if (evt.type == _openEvent)
            {
                OnOpenCore();
            }
            else if (evt.type == _closeEvent)
            {
                OnCloseCore();
            }

        }
        public void OnResetMaterial()
        {
            for (int i = 0; i < _meshFlashControllers.Length; i++)
            {
                _meshFlashControllers[i].gameObject.GetComponent<Renderer>().material = _meshMaterials[i];
            }
        }
        /// <summary>
        /// Turns the doors around Vector3.left, the opposite axis to OnCloseCore and OnDisolvePart
        /// with the same 80-degree amounts, so closing undoes the opening turn.
        /// </summary>
        void OnOpenCore()
        {
            this.isActive = true;
            _energyBar.SetActive(true);
            _ballFX.SetActive(true);
            _animator.enabled = false;
            for (int i = 0; i < _coreDoors.Length; ++i)
            {
                LeanTween.rotateAround(_coreDoors[i], Vector3.left, 80 * ((i == 0) ? _doorsDirection : _doorsDirection * -1), 1).setEase(LeanTweenType.easeOutElastic);
            }

        }
        /// <summary>
        /// Skipped when the core is already closed, so the doors are not turned shut twice.
        /// </summary>
        void OnCloseCore()
        {
            if (!this.isActive)
                return;

            this.isActive = false;
            _energyBar.SetActive(false);
            _animator.enabled = false;

            for (int i = 0; i < _coreDoors.Length; ++i)
            {
                LeanTween.rotateAround(_coreDoors[i], Vector3.right, 80 * ((i == 0) ? _doorsDirection : _doorsDirection * -1), 1).setEase(LeanTweenType.easeOutElastic);

            }

        }

        /// <summary>
        /// Called by Boss02Controller at each attack start.
        /// </summary>
        public void OnEnableCollider()
        {
            _meshCollider.enabled = true;
        }
    }
}
