/*
 * Settings for one boss step: the shield level below which Boss04Step2Controller moves to the next
 * step, and the attack files it picks from at random during this step.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss04
{
    [System.Serializable]
    public class TransformData
    {
        public float transformsShield;
        public TextAsset[] transformAttacks = null;
    }
}
