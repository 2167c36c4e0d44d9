/*
 * Base class for enemies: hits reduce a shield and drive a small state machine from hit to
 * destruction to despawn. Initialize binds the hit handlers to the EnemyCollisionsControl
 * callbacks. Those handlers act only while the enemy is ACTIVE, which this class never sets
 * itself; callers set it through EnemyState. When the shield in turretData drops to zero or below,
 * OnCheckShield sets WAIT_TO_BE_DESTROYED and registers the enemy for fixed updates. OnUpdate then
 * calls DestroyEnemy, which may grant rewards and an energy drop and plays the explosion, and
 * switches to WAIT_TO_BE_DESPAWNED. On the next update DespawnEnemy unregisters the enemy and
 * returns it to SLEEPING.
 */
using System;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;
using UnityEngine;
using DimensionDrive.EnemyGeneric;
using ObdaRex;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnergyDrops;

namespace DimensionDrive.Enemies.GenericObjects
{
    public abstract class EnemyControl : TAGameObject, IUpdatableObject, IInitializableObject
    {
        [SerializeField]
        [TextArea(3, 10)]
        protected string jsonInput;

        [SerializeField]
        protected EnemyCollisionsControl EnemyCollision;

        [SerializeField]
        EXPLOSION_SIZE explosionSize;

        [SerializeField]
        protected MK_Data turretData;

        protected MeshFlashController[] meshFlashController;

        /// <summary>
        /// Although the values are powers of two, states are only compared for equality, never
        /// combined as flags.
        /// </summary>
        public enum EnemyBasicStates
        {
            SLEEPING = 0, ACTIVE = 1, WAIT_TO_BE_DESTROYED = 2,
            DESTROYED = 4, WAIT_TO_BE_DESPAWNED = 8
        }
        public bool IsEndLevel
        {
            get;
            set;
        }

        protected EnemyBasicStates enemyState;
        public EnemyBasicStates EnemyState
        {
            get { return enemyState; }
            set { enemyState = value; }
        }

        protected bool isLeftSide;

        /// <summary>
        /// Only checked for null in DespawnEnemy, where it decides whether the art is returned to
        /// EnemyManager.
        /// </summary>
        public DespwanEnemyArt DespawnDLG;

        protected EnemyActionManager actionManager;

        protected enum DESTROYED_BY
        {
            NONE, BULLET, PLAYER, ENVIRONMENT
        }

        protected enum EXPLOSION_SIZE
        {
            SMALL = 0, MEDIUM = 1, BIG = 2, TINY = 4
        }

        /// <summary>
        /// Set by each hit handler before OnCheckShield, and read by DestroyEnemy to decide
        /// rewards.
        /// </summary>
        protected DESTROYED_BY destroyedBy;

        protected string enemyName;


        /// <summary>
        /// Unlike DespawnEnemy, this never raises the end-level event, and it also clears
        /// IsEndLevel.
        /// </summary>
        public void OnReset()
        {
            enemyState = EnemyBasicStates.SLEEPING;
            IsEndLevel = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
        }

        protected void SetSide()
        {
            // The side splits at x = 1000, the same threshold the energy drops use.
            isLeftSide = transform.position.x < 1000 ? true : false;
        }

        /// <summary>
        /// Must run before any collision arrives: it fills meshFlashController and binds the
        /// callbacks, replacing any previously assigned to EnemyCollision.
        /// </summary>
        protected void Initialize(string _name, DespwanEnemyArt _onDespawnEnemy = null, float _vSpeed = 0f)
        {
            enemyName = _name;

            destroyedBy = DESTROYED_BY.NONE;

            DespawnDLG = _onDespawnEnemy;

            SetSide();

            meshFlashController = transform.GetComponentsInChildren<MeshFlashController>();
            for (int i = 0; i < meshFlashController.Length; ++i)
                meshFlashController[i].Initialize();

            EnemyCollision.OnEnvCollisionDLG = OnEnvCollision;
            EnemyCollision.OnPlayerBulletsDLG = OnPlayerBullets;
            EnemyCollision.OnPlyerCollisionDLG = OnPlayerCollision;
            EnemyCollision.OnBottomColliderDLG = OnBottomCollider;
        }

        public void OnPlayerBullets()
        {
            if (enemyState != EnemyBasicStates.ACTIVE)
                return;

            destroyedBy = DESTROYED_BY.BULLET;
            // Example: with shield 3 and damage 1, the first two hits leave 2 and 1 and flash with
            // an impact sound. The third hit leaves 0, which skips the flash and lets
            // OnCheckShield mark the enemy for destruction.
            turretData.shield -= Weapons.Player.PlayerWeaponManager.Instance.WeaponDamage;
            if (turretData.shield > 0)
            {
                for (int i = 0; i < meshFlashController.Length; ++i)
                    meshFlashController[i].OnStartFlash();
                DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.
                          DD_Enemy_Weapon_Impact);
            }

            OnCheckShield();
        }


        public void OnPlayerCollision(int playerNum)
        {
            var playerData = playerNum == 1 ? GameCore.Instance.player1 :
                 GameCore.Instance.player2;

            // Only ACTIVE enemies react; collisions while waiting or sleeping are ignored.
            if (enemyState != EnemyBasicStates.ACTIVE)
                return;

            // Ramming while invincible is recorded as a bullet kill, which changes the last flag
            // of the EnemyDie event in DestroyEnemy.
            destroyedBy = playerData.Invincible ? DESTROYED_BY.BULLET : DESTROYED_BY.PLAYER;
            // Setting -1 guarantees that OnCheckShield treats the enemy as destroyed, whatever
            // shield remained.
            turretData.shield = -1;

            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_COL_ENMEY, playerNum.ToString()));

            OnCheckShield();
        }

        public void OnEnvCollision()
        {
            if (enemyState != EnemyBasicStates.ACTIVE)
                return;

            destroyedBy = DESTROYED_BY.ENVIRONMENT;
            turretData.shield = -1;

            OnCheckShield();
        }

        private void OnBottomCollider()
        {
        }

        private void OnCheckShield()
        {
            if (turretData.shield <= 0)
            {
                enemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
                GameLogic.Instance.RegisterFixedUpdatableObject(this);
            }

        }

        /// <summary>
        /// Advances at most one state per call, so destruction and despawn happen on consecutive
        /// updates. SLEEPING and DESTROYED do nothing here.
        /// </summary>
        public virtual void OnUpdate(float dt)
        {
            switch (EnemyState)
            {
                case EnemyBasicStates.ACTIVE:
                    OnCheckShield();
                    return;
                case EnemyBasicStates.WAIT_TO_BE_DESTROYED:
                    DestroyEnemy();
                    return;
                case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
                    DespawnEnemy();
                    return;
            }
        }

        public void DestroyEnemy()
        {
            // Only player and bullet kills raise the EnemyDie event with points_given and spawn an
            // energy drop; environment kills give neither.
            if (destroyedBy.Equals(DESTROYED_BY.PLAYER) ||
                 destroyedBy.Equals(DESTROYED_BY.BULLET))
            {
                // Energy is 0 in this event; the energy_given value reaches the player through the
                // spawned drop instead.
                var evtEnergyDrop = new DimensionDrive.EnemyGeneric.EventEnemyDie
                  (Globals.ENEMY_DESTROYED, turretData.points_given, 0, isLeftSide,
                  destroyedBy.Equals(DESTROYED_BY.BULLET) ? true : false);
                EventManager.Instance.RaiseEvent(evtEnergyDrop);

                EnemyEnergyDropsManager.Instance.OnSpawnEnergyDrop
                     (transform, turretData.energy_given);
            }

            enemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;

            if (destroyedBy.Equals(DESTROYED_BY.ENVIRONMENT))
                AddCameraShake();
            else
                AddCameraShake();
        }

        /// <summary>
        /// Picks the sound and explosion by size. TINY adds no camera shake and reuses the small
        /// explosion effect.
        /// </summary>
        private void AddCameraShake()
        {
            switch (explosionSize)
            {
                case EXPLOSION_SIZE.TINY:
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.
                         DD_Enemy_Explosion_Tiny);
                    ExplosionsManager.Instance.AddSmallExplosion(transform.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.SMALL:
                    CameraManager.Instance.AddSEnemyExplosionShake();
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.
                        DD_Enemy_Explosion_Small);
                    ExplosionsManager.Instance.AddSmallExplosion(transform.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.MEDIUM:
                    CameraManager.Instance.AddMEnemyExplosionShake();
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.
                         DD_Enemy_Explosion_Medium);
                    ExplosionsManager.Instance.AddMedExplosion(transform.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.BIG:
                    CameraManager.Instance.AddBEnemyExplosionShake();
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.
                         DD_Enemy_Explosion_Big);
                    ExplosionsManager.Instance.AddBigExplosion(transform.position, Quaternion.identity);
                    break;
            }
        }

        public void DespawnEnemy()
        {
            // Returning early when SLEEPING means a repeat call, e.g. from OnInitializeBase,
            // raises no second end-level event.
            if (enemyState.Equals(EnemyBasicStates.SLEEPING))
                return;

            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            enemyState = EnemyBasicStates.SLEEPING;

            if (IsEndLevel)
            {
                // Raised whenever an end-level enemy despawns, regardless of what destroyed it.
                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY, string.Empty));
            }
            // When DespawnDLG is null the art is not returned to EnemyManager; otherwise it is
            // despawned with an empty name.
            if (DespawnDLG == null)
                return;
            EnemyManager.Instance.DeSpawnArt(string.Empty, transform);
        }
        /// <summary>
        /// Ends an ACTIVE enemy without destroying it: actions are cancelled and the next update
        /// despawns it, with no rewards or explosion.
        /// </summary>
        public void OnFininshActions()
        {
           if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
                return;

            if (actionManager != null)
                actionManager.OnCancelAllActions(0);
            
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
            EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
        }

        /// <summary>
        /// Calls DespawnEnemy, which does nothing if the enemy is already SLEEPING.
        /// </summary>
        public void OnInitializeBase()
        {
            DespawnEnemy();
        }
    }
}
