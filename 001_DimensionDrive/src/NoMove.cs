/*
 * Leaves the enemy where it is and resets its art object's rotation on each update.
 */
using UnityEngine;

public class NoMove : Move
{
    public NoMove(BASIC_MOVE_TYPES _moveType)
        : base()
    {
        MoveType = _moveType;            
    }

    public override void UpdateMove(Transform _enemyObj, Enemy _enemyData, Transform _artObj = null)
    {
        _artObj.rotation = Quaternion.identity;
    }
}
