/*
 * Routes trigger entries on an enemy by the other collider's tag to one of four assignable
 * callbacks: player weapons, player, environment, and colliders whose name contains "Bottom". The
 * first matching tag wins and returns, and any other tag is ignored. The player number comes from
 * the name of the collider's grandparent transform.
 */
using System;
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Enemies.GenericObjects
{
    public class EnemyCollisionsControl : TAGameObject
    {
        public Action OnPlayerBulletsDLG
        {
            get; set;
        }

        public Action<int> OnPlyerCollisionDLG
        {
            get; set;
        }

        public Action OnEnvCollisionDLG
        {
            get; set;
        }

        public Action OnBottomColliderDLG
        {
            get; set;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "PlayerWeapons")
            {
                OnPlayerBulletsDLG();
                return;
            }

            if (other.tag == "Player")
            {
                if (OnPlyerCollisionDLG == null)
                    return;
                // Any grandparent name containing the character '1' maps to player 1, e.g.
                // "Player1"; every other name maps to player 2.
                var playerNum = other.transform.parent.parent.name.
                     Contains("1") ? 1 : 2;
                OnPlyerCollisionDLG(playerNum);
                return;
            }

            if (other.tag == "Environment")
            {
                if (OnEnvCollisionDLG != null)
                    OnEnvCollisionDLG();
                return;
            }

            if (other.tag == "Colliders")
            {
                // A "Colliders" object whose name lacks "Bottom" triggers nothing.
                if (OnBottomColliderDLG != null && other.name.Contains("Bottom"))
                    OnBottomColliderDLG();
                return;
            }
        }
    }
}
