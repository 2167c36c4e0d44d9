/*
 * Runs a thin enemy laser in two phases. During warm-up the start animation plays and the beam is
 * sized but hidden. When armed, the beam, a looping shadow pulse and a travelling discharge effect
 * are active. OnSpawned sizes the beam and schedules OnRegisterUpdate, which arms it and registers
 * with GameLogic. OnUpdate then casts a ray each step to stretch the sprites to the first obstacle
 * and move the impact effect. A player touching the trigger raises a weapon-collision event that
 * carries the damage.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies
{
    public class LaserBulletControl : TAGameObject, IGameObject, IInitializableObject, IUpdatableObject, IPausableObject
    {
        [SerializeField] int damage = 1;

        [SerializeField] GameObject startAnimator;
        [SerializeField] GameObject spritesGroup;
        [SerializeField] GameObject laserSprite;
        [SerializeField] GameObject laserShadow;
        [SerializeField] GameObject fxDischarge;
        [SerializeField] GameObject fxImpact;

        /// <summary>
        /// Turns ray distance into the sprites' Z scale: the 300-unit maximum becomes about 2.23,
        /// and a hit at 100 units about 0.74.
        /// </summary>
        float distanceRatio = 0.00743494f;
        LayerMask layerMask;

        const float DISCHARGE_FX_SPEED = 100.0f;
        RaycastHit laserHit;
        float dischargeDistance;

        Transform parent;
        public EnemyWeaponsManager.EnemyWeapons weaponType;

        public void Awake()
        {
            // Before arming, rays stop at both the Environment and Cameras layers.
            layerMask = (1 << LayerMask.NameToLayer("Environment"));
            layerMask |= (1 << LayerMask.NameToLayer("Cameras"));
        }

        public void OnInitializeBase()
        {
            // Unregistering first keeps OnUpdate from resizing the beam while it is reset to its
            // warm-up look.
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            laserSprite.SetActive(false);
            if (fxDischarge != null)
                fxDischarge.SetActive(false);

            spritesGroup.transform.localScale = new Vector3(1f, 1f, 0.01f);
            if (startAnimator != null)
            {
                Animator animStart = startAnimator.GetComponent<Animator>();
                if (animStart != null)
                {
                    // Layer -1 with time 0 restarts StartLaser from its beginning even if it is
                    // already playing.
                    animStart.Play("StartLaser", -1, 0f);
                }
            }

            float distanceZ = 300f * distanceRatio;
            if (Physics.Raycast(transform.position, transform.forward, out laserHit, 300f, layerMask.value))
            {
                distanceZ = laserHit.distance * distanceRatio;
            }
            spritesGroup.transform.localScale = new Vector3(1f, 1f, distanceZ < 0f ? 0.5f : distanceZ);
        }

        void OnSpawned()
        {
            parent = transform.parent;

            float distanceZ = 300f * distanceRatio;
            if (Physics.Raycast(transform.position, transform.forward, out laserHit, 300f, layerMask.value))
            {
                distanceZ = laserHit.distance * distanceRatio;
            }
            spritesGroup.transform.localScale = new Vector3(1f, 1f, distanceZ < 0f ? 0.01f : distanceZ);

            // OnRegisterUpdate runs after the 0.5 delay given to Timer; OnDespawned stops all
            // coroutines, so a laser despawned sooner never arms.
            StartCoroutine(new Timer(0.5f, false, OnRegisterUpdate).Start());
        }

        void OnDespawned()
        {
            LeanTween.cancel(gameObject);
            if (laserShadow != null)
                LeanTween.cancel(laserShadow);
            if (fxDischarge != null)
                LeanTween.cancel(fxDischarge);

            StopAllCoroutines();
            // Restores the parent captured in OnSpawned, undoing any reparenting during the
            // laser's life.
            transform.parent = parent;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
        }

        void OnRegisterUpdate()
        {
            spritesGroup.transform.localScale = Vector3.one;

            laserSprite.SetActive(true);
            if (fxDischarge != null)
                fxDischarge.SetActive(true);

            // Once armed, rays stop only at Environment, so Cameras-layer colliders no longer cut
            // the beam short.
            layerMask = (1 << LayerMask.NameToLayer("Environment"));

            if (startAnimator != null)
                startAnimator.SetActive(false);

            if (laserShadow != null)
            {
                LeanTween.scaleX(laserShadow, 2.5f, 0.5f).setLoopPingPong();
            }

            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        #region PausableItem implementation
        public void OnPause()
        {
            LeanTween.pause(laserShadow);
        }

        public void OnResume()
        {
            LeanTween.resume(laserShadow);
        }
        #endregion

        void OnDischarge()
        {
            if (fxDischarge != null)
            {
                LeanTween.cancel(fxDischarge);
                fxDischarge.transform.localPosition = Vector3.zero;
                // Each pass slides the effect from the muzzle to the impact point at 100 units per
                // second, so 50 units takes 0.5 s. The completion callback chains the next pass,
                // which makes it loop.
                dischargeDistance = Vector3.Distance(transform.position, fxImpact.transform.position);
                LeanTween.moveLocal(fxDischarge, fxImpact.transform.localPosition, dischargeDistance / DISCHARGE_FX_SPEED).setOnComplete(OnDischarge);
            }
        }

        public void OnUpdate(float _dt)
        {
            float distanceZ;
            bool impact = false;

            distanceZ = 300f * distanceRatio;
            if (Physics.Raycast(transform.position, transform.forward, out laserHit, 300f, layerMask.value))
            {
                distanceZ = laserHit.distance * distanceRatio;
                impact = true;
            }

            if (fxImpact != null)
                fxImpact.transform.position = impact ? laserHit.point : transform.position + (transform.forward * 300f);

            spritesGroup.transform.localScale = new Vector3(1f, 1f, distanceZ < 0f ? 0.01f : distanceZ);

            if (fxImpact != null)
            {
                // Restarts the discharge when the impact point has moved closer than the distance
                // its current run was timed for, or when no discharge tween is running, as on the
                // first step after arming.
                if (dischargeDistance > Vector3.Distance(transform.position, fxImpact.transform.position) || !LeanTween.isTweening(fxDischarge))
                {
                    OnDischarge();
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals("Player"))
            {
                // The player's name is read from the collider's grandparent: "Player1" maps to "1"
                // and every other name to "2".
                string playerName = other.transform.parent.parent.name;
                EventManager.Instance.RaiseEvent(new WeaponColEvent(Globals.PLAYER_COL_WEAPON, playerName.Equals("Player1") ? "1" : "2", damage, transform.position));
            }
        }
    }
}
