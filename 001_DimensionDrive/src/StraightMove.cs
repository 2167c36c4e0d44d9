/*
 * Drifts the enemy along world -Z at its VSpeed on every update, through Move.MoveStraigth.
 */
using UnityEngine;

public class StraightMove : Move
{

    public StraightMove(BASIC_MOVE_TYPES _moveType)
        : base()
    {
        MoveType = _moveType;
    }

    public override void UpdateMove(Transform _enemyObj, Enemy _enemyData, Transform _artObj = null)
    {        
        MoveStraigth(_enemyObj, _enemyData);
    }
}
