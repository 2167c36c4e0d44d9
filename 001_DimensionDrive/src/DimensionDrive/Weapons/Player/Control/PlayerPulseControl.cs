/*
 * Moves a pooled player pulse bullet forward along its own z axis and returns it to its pool after
 * a set number of trigger hits. OnSpawned copies the active weapon type and speed from
 * PlayerWeaponManager, and OnTriggerEnter later passes that same type back, so the bullet is
 * despawned into the pool it came from.
 */
using DimensionDrive.Weapons.Player;
using PathologicalGames;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Player.Control
{
    public class PlayerPulseControl : PlayerBulletBase
    {
        [SerializeField]
        private int playerNum = 1;

        [SerializeField]
        private int numCollisions;

        [SerializeField]
        private float lateralSpeed;

        private float speed;
        private int currentCollisions;

        Transform parent;
        void OnSpawned()
        {
            // Saved so OnDespawned can restore this parent after the spawners have reparented the
            // bullet.
            parent = this.transform.parent;
            weaponType = PlayerWeaponManager.Instance.ActiveWeaponMain;
            myTransform = this.transform;
            this.tag = "PlayerWeapons";
            isActive = true;
            speed = PlayerWeaponManager.Instance.WeaponSpeed;
            currentCollisions = 0;
        }

        void FixedUpdate()
        {
            transform.Translate(0, 0, Time.deltaTime * speed);
        }

        void OnTriggerEnter(Collider other)
        {
            if (isActive)
            {
                if (other.tag != "PowerUps")
                {
                    if (other.tag != "Colliders" )
                        currentCollisions++;
                    // A Colliders hit jumps the count straight to the limit and ends the bullet at
                    // once; e.g. with numCollisions 3, two enemy hits and then a Colliders hit
                    // despawn it.
                    if (other.tag == "Colliders")
                        currentCollisions = numCollisions;

                    if (currentCollisions == numCollisions)
                    {
                        PlayerWeaponManager.Instance.DespawnPlayerWeapon(transform, playerNum, weaponType);
                        isActive = false;                     
                    }

                }
            }
        }

        public void OnDespawned()
        {
              transform.parent = parent;
              isActive = false;
        }

    }
}
