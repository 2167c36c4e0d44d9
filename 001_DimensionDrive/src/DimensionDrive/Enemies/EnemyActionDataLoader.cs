/*
 * Deserialises a JSON string into a T with Unity's JsonUtility.
 */
using UnityEngine;

namespace DimensionDrive.Enemies
{
    public static class EnemyActionDataLoader
    {
        public static T LoadStep<T>(string _json)
        {
            return JsonUtility.FromJson<T>(_json);
        }
    }
}
