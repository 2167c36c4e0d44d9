/*
 * Delegate types for despawning an enemy by its code and art transforms, or by its art alone.
 */
namespace DimensionDrive.EnemyGeneric
{
	public delegate void DespwanEnemy(UnityEngine.Transform _code, UnityEngine.Transform _art);
	public delegate void DespwanEnemyArt(UnityEngine.Transform _art);
}
