/*
 * Moves an electric field forward along its local z axis at fieldSpeed units per second while
 * IsFieldEnabled is true. It raises PLAYER_COL_WEAPON with its damage whenever a player-tagged
 * collider enters it. The field starts disabled, so other code must set IsFieldEnabled to start
 * the motion.
 */
using UnityEngine;
using System;
using ObdaRex;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    /// <summary>
    /// Handles the moving electric field.
    /// </summary>
    public class ElectricFieldControl : TAGameObject
    {

        [SerializeField]
        private int damage = 1;

        [SerializeField]
        private float fieldSpeed = 1.0f;


        /// <summary>
        /// Indicates if the field is enabled or disable.
        /// </summary>
        public bool IsFieldEnabled 
        {
            get;
            set;
        }

        void Awake()
        {
            IsFieldEnabled = false;
        }

        void Update()
        {
            if (!IsFieldEnabled)
            {
                return;
            }

            transform.Translate(Vector3.forward * Time.deltaTime * fieldSpeed);
        }

        #region Collider Functionality

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals("Player"))
            {
                // The player's root object is two parents up. "Player1" sends "1" and any other
                // name sends "2". The field is not deactivated afterwards, so every player
                // collider that enters raises a new event.
                string character = other.transform.parent.parent.name;

                EventManager.Instance.RaiseEvent(
                    new WeaponColEvent(
                        Globals.PLAYER_COL_WEAPON,
                        (character.Equals("Player1")) ? "1" : "2",
                        damage,
                        this.transform.position)
                    );
            }
        }
        
        #endregion // Collider Functionality
    }
}
