/*
 * Runs a wide enemy laser that warms up for initTime seconds before it becomes visible. Awake
 * finds the laserContainer and fxStart children by name and hides the beam. OnSpawned sizes the
 * beam by raycast and schedules OnRegisterUpdate, which shakes the camera according to shakeSize,
 * shows the beam, plays the big-laser sound and registers with GameLogic. From then on, OnUpdate
 * keeps the beam stretched to the nearest Environment obstacle. Despawning unregisters, stops the
 * pending timer and hides the beam again.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies
{
    public class LaserWideControl : TAGameObject, IUpdatableObject
    {
        [SerializeField]
        int damage = 10;
        [SerializeField]
        GameObject fxDischargeGO;

        [SerializeField]
        SHAKE_SIZE shakeSize;

        [SerializeField]
        float initTime = 10.3f;

        /// <summary>
        /// Ray distance times this ratio gives the beam's Z scale; the 300-unit maximum gives about
        /// 2.23.
        /// </summary>
        float distanceRatio = 0.00743494f;

        GameObject startAnimator;
        GameObject spritesGroup;
        LayerMask layerMask;
        RaycastHit laserHit;

        Transform parent;
        public EnemyWeaponsManager.EnemyWeapons weaponType;

        public void Awake()
        {
            layerMask = (1 << LayerMask.NameToLayer("Environment"));
            layerMask |= (1 << LayerMask.NameToLayer("Cameras"));

            // OnSpawned, OnRegisterUpdate and OnUpdate use spritesGroup directly, so a child named
            // laserContainer must exist.
            spritesGroup = Utils.getChildGameObject(gameObject, "laserContainer");
            if (spritesGroup != null)
            {
                spritesGroup.SetActive(false);
            }

            startAnimator = Utils.getChildGameObject(gameObject, "fxStart");
        }

        public void OnInitializeBase()
        {
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            spritesGroup.transform.localScale = new Vector3(1f, 1f, 0.01f);
            if (startAnimator != null)
            {
                Animator animStart = startAnimator.GetComponent<Animator>();
                if (animStart != null)
                {
                    animStart.Play("StartLaser");
                }
            }
        }

        void OnSpawned()
        {
            parent = transform.parent;

            float distanceZ = 300f * distanceRatio;
            if (Physics.Raycast(transform.position, transform.forward, out laserHit, 300f, layerMask.value))
            {
                distanceZ = laserHit.distance * distanceRatio;
            }

            // The beam is sized while still hidden, so it already fits when it is shown.
            spritesGroup.transform.localScale = new Vector3(1f, 1f, distanceZ);

            // initTime defaults to 10.3 seconds; despawning before then stops this coroutine, so
            // no shake, sound or registration happens.
            StartCoroutine(new Timer(initTime, false, OnRegisterUpdate).Start());

            if (fxDischargeGO != null)
            {
                fxDischargeGO.SetActive(true);
            }
        }

        void OnDespawned()
        {
            transform.parent = parent;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            StopAllCoroutines();

            if (spritesGroup != null)
            {
                spritesGroup.SetActive(false);
            }
        }

        void OnRegisterUpdate()
        {
            // A shakeSize value outside SMALL, MEDIUM and BIG matches no case and adds no shake.
            switch (shakeSize)
            {
                case SHAKE_SIZE.SMALL:
                    CameraManager.Instance.AddSEnemyExplosionShake();
                    break;
                case SHAKE_SIZE.MEDIUM:
                    CameraManager.Instance.AddMEnemyExplosionShake();
                    break;
                case SHAKE_SIZE.BIG:
                    CameraManager.Instance.AddBEnemyExplosionShake();
                    break;
            }

            spritesGroup.SetActive(true);
            spritesGroup.transform.localScale = Vector3.one;

            // From arming on, rays ignore the Cameras layer that Awake included.
            layerMask = (1 << LayerMask.NameToLayer("Environment"));

            if (startAnimator != null)
                startAnimator.SetActive(false);

            DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_EnemyWeapons_BigLaser);

            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        public void OnUpdate(float _dt)
        {
            float distanceZ = 300f * distanceRatio;
            if (Physics.Raycast(transform.position, transform.forward, out laserHit, 300f, layerMask.value))
            {
                distanceZ = laserHit.distance * distanceRatio;
            }

            spritesGroup.transform.localScale = new Vector3(1f, 1f, distanceZ);
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals("Player"))
            {
                // "Player1" gives "1", and any other grandparent name gives "2".
                string playerName = other.transform.parent.parent.name;
                EventManager.Instance.RaiseEvent(new WeaponColEvent(Globals.PLAYER_COL_WEAPON, playerName.Equals("Player1") ? "1" : "2", damage, transform.position));
            }
        }

        protected enum SHAKE_SIZE
        {
            SMALL,
            MEDIUM,
            BIG,
        }
    }
}
