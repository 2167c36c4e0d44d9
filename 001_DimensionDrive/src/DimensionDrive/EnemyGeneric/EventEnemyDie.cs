/*
 * Carries an enemy death to event listeners: points, energy, which screen half it died on and the
 * collided flag. The short constructor gives zero energy, left false and collided true.
 */
using ObdaRex;

namespace DimensionDrive.EnemyGeneric
{
	public class EventEnemyDie : EventType
	{
		public float pointsGiven;
		public float energyGiven;
		public bool isLeft;
		public bool isCollided;

		public EventEnemyDie(string _type, float _pointsGiven) : this(_type, _pointsGiven, 0, false, true)
		{
		}

		public EventEnemyDie(string _type, float _pointsGiven, float _energyGiven, bool _isLeft, bool _isCollided) : base(_type, string.Empty)
		{
			pointsGiven = _pointsGiven;
			energyGiven = _energyGiven;
			isLeft = _isLeft;
			isCollided = _isCollided;
		}
	}
}
