/*
 * Drives a pooled player rebound bullet. It moves along its local z axis every frame, turns away
 * from environment surfaces up to reboundNum times, and despawns on any other contact except
 * power-ups. After each bounce it goes inactive for coolDownTime, because OnTriggerStay keeps
 * firing while the overlap lasts and would otherwise bounce or despawn it again. OnReactivate
 * turns it back on, and OnDespawned cancels a pending reactivation.
 */
using DimensionDrive.Weapons.Player;
using PathologicalGames;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Weapons.Player.Control
{
    public class PlayerReboundBulletControl : PlayerBulletBase
    {
        [SerializeField]
        private int playerNum = 1;

        
        [SerializeField] 
        private float rightAngle = 100.0f;
        [SerializeField] 
        private int leftAngle = -100;
        [SerializeField]
        private int centerAngle = 135;
        [SerializeField]
        private float coolDownTime = 0.2f;

        [SerializeField]
        private int reboundNum = 2;

        private float speed;
        private int bouncedTimes;

        public bool IsLeftSide { get; set; }

        void OnSpawned()
        {
            weaponType = PlayerWeaponManager.Instance.ActiveWeaponMain;
            myTransform = this.transform;
            this.tag = "PlayerWeapons";
            isActive = true;
            bouncedTimes = 0;

            isActive = true;
            speed = PlayerWeaponManager.Instance.WeaponSpeed;
        }       

        void Update()
        {
            transform.Translate(0, 0, Time.deltaTime * speed);

        }        

        void OnTriggerStay(Collider other)
        {

            if (isActive)
            {
                if (other.tag.Equals("Environment") || other.tag.Equals("Environment_Colliders"))
                {
                    if (bouncedTimes < reboundNum)
                    {
                        // The heading picks the turn: a yaw in (0, 180] uses rightAngle, a yaw in
                        // (180, 360) uses leftAngle, and a yaw of exactly 0 uses centerAngle,
                        // negated unless IsLeftSide is set.
                        float angle =
                        (gameObject.transform.eulerAngles.y > 0 &&
                        gameObject.transform.eulerAngles.y <= 180) ?
                        rightAngle :
                        (gameObject.transform.eulerAngles.y < 360 &&
                        gameObject.transform.eulerAngles.y >= 180) ?
                        leftAngle :
                        IsLeftSide ? centerAngle : centerAngle * -1;

                        // Rotating about Vector3.down lowers the yaw by angle; e.g. a yaw of 90
                        // with rightAngle 100 becomes 350.
                        gameObject.transform.Rotate
                               (Vector3.down,
                                angle,
                                Space.Self);

                        EffectsManager.Instance.SpawnPlayerSplash(myTransform,playerNum);

                        bouncedTimes++;
                        isActive = false;
                        StartCoroutine(new Timer(coolDownTime, false, OnReactivate).Start());
                        // Returning skips the despawn block below. Once bouncedTimes reaches
                        // reboundNum, environment contact falls through to that block.
                        return;
                    }
                }
                if (other.tag != "PowerUps")
                {
                    if (other.tag != "Colliders")
                    {
                        EffectsManager.Instance.SpawnPlayerSplash(myTransform,playerNum);
                    }
                    PlayerWeaponManager.Instance.DespawnPlayerWeapon(transform,playerNum, weaponType);
                    isActive = false;
                }
            }
        }

        private void OnReactivate()
        {
            isActive = true;
        }
       
        public void OnDespawned()
        {
            isActive = false;
            // Stops the pending Timer so OnReactivate cannot set isActive after the bullet has
            // gone back to the pool.
            StopAllCoroutines();
        }
    }

}
