/*
 * Sends an enemy once along its "CL" or "CR" path with LeanTween. The first UpdateMove call
 * offsets every path point by the enemy's current local position and starts the tween, and later
 * calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircularMove : Move
{    
    string curveType;
    bool isEnabled;

    public CircularMove(BASIC_MOVE_TYPES _moveType)
        :base()
    {
        MoveType = _moveType;
        // Only SEMI_CIRCULAR_LEFT selects "CL"; every other type, including SEMI_CIRCULAR_RIGHT,
        // gets "CR".
        if (_moveType == BASIC_MOVE_TYPES.SEMI_CIRCULAR_LEFT)
        {
            curveType = "CL";
        }
        else
        {
            curveType = "CR";
        }
        isEnabled = true;
    }


    public override void UpdateMove(Transform _enemy, Enemy _enemyData, Transform _artObj = null)
    {
        MoveSemiCircular(_enemy, _enemyData, curveType);
    }

    private void MoveSemiCircular(Transform _enemy, Enemy _enemyData, string _pathName)
    {
        if (isEnabled)
        {
            List<Vector3> curvePath = _enemyData.GetPath(_pathName);
            Vector3[] curve = new Vector3[curvePath.Count];
            for (int i = 0; i < curvePath.Count; i++)
            {
                // For example, local position (2, 0, 10) and path point (1, 0, 3) give (3, 0, 13).
                curve[i] = new Vector3(_enemy.localPosition.x + curvePath[i].x, _enemy.localPosition.y + curvePath[i].y, _enemy.localPosition.z + curvePath[i].z);
            }
            LeanTween.moveLocal(_enemy.gameObject, curve, _enemyData.CurveSpeed).setOrientToPath2d(true);
            isEnabled = false;
        }
    }
}
