/*
 * Runs a collectible energy pickup that homes in on the nearest player and pays out energy and
 * points when it reaches them. OnSpawned caches both players' data, picks the drop's side from its
 * x position and registers it for fixed updates. Each OnUpdate skips drops whose side has no
 * player. It waits until the closest player aim point is within the start distance, then
 * accelerates toward it. On reaching the collision distance, OnMoveFinished raises the reward
 * events, plays a sound and hands the drop back to EnemyEnergyDropsManager. Leaving a camera-layer
 * trigger hands it back the same way, but with no reward.
 */
using UnityEngine;
using ObdaRex;

using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.Configuration;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;



namespace DimensionDrive.Enemies.EnergyDrops
{
    public class EnergyDropsController : TAGameObject, IUpdatableObject
    {
        /// <summary>
        /// Key passed back to EnemyEnergyDropsManager with the transform when the drop is
        /// despawned.
        /// </summary>
        [SerializeField]
        private string _name;

        [SerializeField]
        private float _energyGiven;
        public float EnergyGiven
        {
            get { return _energyGiven; }
            private set { }
        }
        [SerializeField]
        private float _pointsGiven = 10;

        [SerializeField]
        private float _maxSpeed = 500;
        [SerializeField]
        private float _initSpeed;
        private float _speed;
        [SerializeField]
        private float _acceleration = 50;
        [SerializeField]
        private float _collisionDistance = 10;
        [SerializeField]
        private float _startColDistance = 75;

        /// <summary>
        /// Latch: once set, it stays true until the next spawn or despawn, so the drop keeps homing
        /// even if the player moves back beyond _startColDistance.
        /// </summary>
        private bool _isMoving;

        private PlayerData _playerData1;
        private PlayerData _playerData2;
        private bool _isLeftSide;

        /// <summary>
        /// Single-bit mask for the "Cameras" layer, compared against 1 &lt;&lt; other.layer in
        /// OnTriggerExit.
        /// </summary>
        private int _layerMask;

        Transform parent;

        private void Awake()
        {
            myTransform = transform;

            _layerMask = (1 << LayerMask.NameToLayer("Cameras"));
        }

        public void OnUpdate(float dt)
        {
            // Outside co-op only player 1's side counts, so a drop spawned on player 2's side
            // never moves. In co-op the drop updates if either player is on its side.
            if (GameSettings.Instance.GameMode != GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            {
                if (_isLeftSide != _playerData1.isLeftSide)
                    return;
            }
            else
            {
                if (_isLeftSide != _playerData1.isLeftSide &&
                    _isLeftSide != _playerData2.isLeftSide)
                { return; }
            }

            var closestPlayer = EnemyManager.Instance.GetClosestPlayerAim
                 (this.gameObject, 0);

            float distanceFromPlayerClosest = Vector3.Distance
                (myTransform.position, closestPlayer);

            // The start distance only gates the first movement; after that _isMoving skips this
            // check.
            if (!_isMoving)
            {
                if (distanceFromPlayerClosest > _startColDistance)
                    return;
            }

            _isMoving = true;
            // The speed ramps linearly, e.g. with acceleration 50 and dt 0.02 it gains 1 per
            // update. Because the check comes before the add, the speed can exceed _maxSpeed by up
            // to one step.
            if (_speed < _maxSpeed)
                _speed += _acceleration * dt;

            // The step length uses Time.deltaTime, while the acceleration above uses the dt passed
            // in.
            Vector3 translate = Vector3.forward * Time.deltaTime * _speed;

            // LookAt turns the drop toward the target, and Translate then moves it along world
            // forward because Space.World is given.
            myTransform.LookAt(closestPlayer);
            myTransform.Translate(translate, Space.World);


            // Uses the distance measured before this update's move, so collection is judged on the
            // previous position.
            if (distanceFromPlayerClosest < _collisionDistance)
                OnMoveFinished();
        }

        private void OnTriggerExit(Collider other)
        {
            var hit = (1 << other.gameObject.layer);
            // Only an exact match with the Cameras layer bit despawns the drop; every other layer
            // is ignored.
            if (hit != _layerMask)
                return;

            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            EnemyEnergyDropsManager.Instance.OnDeSpawnEnergyDrop(myTransform, _name);
        }

        /// <summary>
        /// Unregisters from updates and returns the drop to the manager before raising the points
        /// event and playing the sound, so it cannot be collected twice.
        /// </summary>
        private void OnMoveFinished()
        {
            EventManager.Instance.RaiseEvent(new DimensionDrive.EnemyGeneric.EventEnemyDie
               (Globals.ENERGY_DROP, 0, _energyGiven, _isLeftSide, false));


            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            EnemyEnergyDropsManager.Instance.OnDeSpawnEnergyDrop(myTransform, _name);

            // Points are sent as a string payload, e.g. 10 becomes "10".
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ADD_POINTS, _pointsGiven.ToString()));
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.
                 DD_Game_Energy_Drops);
        }

        private void OnSpawned()
        {
            parent = transform.parent;
            myTransform = transform;

            _playerData1 = GameCore.Instance.player1;
            _playerData2 = GameCore.Instance.player2;
            // x below 1000 counts as the left side, e.g. x = 400 gives left and x = 1500 gives
            // right.
            _isLeftSide = myTransform.position.x < 1000 ? true : false;

            GameLogic.Instance.RegisterFixedUpdatableObject(this);

            _speed = _initSpeed;
            _isMoving = false;
        }

        private void OnDespawned()
        {
            // Restores the parent cached in OnSpawned.
            transform.parent = parent;

            GameLogic.Instance.
                UnRegisterFixedUpdatableObject(this);


            _isMoving = false;
        }
    }
}
