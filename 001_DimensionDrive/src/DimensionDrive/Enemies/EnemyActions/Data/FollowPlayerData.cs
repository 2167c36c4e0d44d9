/*
 * Speed settings handed to follow-player actions built from FollowPlayer steps.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class FollowPlayerData : GenericActionData {
        public float maxSpeed;
        public float acceleration;
        public float speed;
    }
}
