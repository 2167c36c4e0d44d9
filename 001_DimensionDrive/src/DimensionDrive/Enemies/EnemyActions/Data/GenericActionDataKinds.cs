/*
 * Concrete enemy action step payloads, each extending GenericActionData with the values one step
 * kind needs: a target object name, an enable flag, a displacement vector, or a banking angle with
 * ease timings. AimToPlayer adds nothing to the base fields.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
    [Serializable]
    public class AimTo : GenericActionData
    {
        public string objName;
    };

    [Serializable]
    public class AimToPlayer : GenericActionData
    {
    };

    public class BankingActionData : GenericActionData
    {
        public float angle;
        public float initRotTime;
        public string initEase;
        public float endRotTime;
        public string endEase;
        public string objName;
    };

    public class DisplaceToActionData : GenericActionData
    {
        public float x;
        public float y;
        public float z;
        public string objName;
        public bool isLocal;
    };

    [Serializable]
    public class EnableObjectData : GenericActionData
    {
        public string objName;
        public bool enable;
    };
}
