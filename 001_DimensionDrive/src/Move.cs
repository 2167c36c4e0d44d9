/*
 * Abstract base for enemy movement strategies, derived from BasicAim so each strategy can also
 * turn its enemy toward a player. GetMoveObject maps a move type to a subclass. The protected
 * helpers give subclasses a timed local tween with optional banking, reparenting to non-scrolling
 * containers and a straight world-space drift.
 */
using UnityEngine;

public abstract class Move : BasicAim
{
    public enum BASIC_MOVE_TYPES
    {
        STRAIGHT, SEMI_CIRCULAR_LEFT, SEMI_CIRCULAR_RIGHT, CIRCULAR_LEFT, CIRCULAR_RIGHT, STRAIGHT_AND_WAIT, MULTIPLE_STOPS, NONE
    }

    public abstract void UpdateMove(Transform _enemyObj, Enemy _enemyData, Transform _artObj = null);
    public BASIC_MOVE_TYPES MoveType { get; set; }

    public static Move GetMoveObject(BASIC_MOVE_TYPES _moveType)
    {
        // CIRCULAR_LEFT, CIRCULAR_RIGHT and MULTIPLE_STOPS have no case in the switch, so they
        // return this StraightMove, which still records the requested MoveType.
        Move _move = new StraightMove(_moveType);

        switch (_moveType)
        {
            case BASIC_MOVE_TYPES.STRAIGHT:
                _move = new StraightMove(_moveType);
                break;
            case BASIC_MOVE_TYPES.SEMI_CIRCULAR_RIGHT:
            case BASIC_MOVE_TYPES.SEMI_CIRCULAR_LEFT:
                _move = new CircularMove(_moveType);
                break;
            case BASIC_MOVE_TYPES.STRAIGHT_AND_WAIT:
                _move = new StraightAndWaitMove(_moveType);
                break;
            case BASIC_MOVE_TYPES.NONE:
                _move = new NoMove(_moveType);
                break;
        }
        return _move;
    }

    protected LTDescr tweenSpeed(GameObject _enemy,GameObject _enemyArt, Vector3 to, float speed, int _zAxis, int _xAxis, bool _rotate=true)
    {
        float positiveMove = Vector3.Distance(_enemy.transform.localPosition, to);
        // Duration is distance divided by speed, so 10 units at speed 5 gives a 2-second tween.
        // The banking component gets the same time, so it spans the whole move.
        float time = positiveMove / speed;

        if (_rotate)
        {
            // The signature takes the z sign before the x sign, but the axis is built as (x, 0,
            // z).
            Vector3 axis = new Vector3(_xAxis, 0, _zAxis);
            _enemyArt.AddComponent<RotateParentTo>().Initialize(35f, axis, time, true);
        }

        return LeanTween.moveLocal(_enemy, to, time);
    }

    protected void StopEnemyScroll(Transform _enemy)
    {
        // Any layer other than LeftSideEnemies goes under the right-side container; setting
        // Transform.parent keeps the world position.
        if (_enemy.gameObject.layer == LayerMask.NameToLayer("LeftSideEnemies"))
        {
            _enemy.parent = EnemyManager.Instance.NoScrollLeft.transform;
        }
        else
        {
            _enemy.parent = EnemyManager.Instance.NoScrollRight.transform;
        }
    }

    protected void StartEnemyScroll(Transform _enemy,Transform _parent)
    {        
        _enemy.parent = _parent;
    }

    protected void MoveStraigth(Transform _enemy, Enemy _enemyData)
    {
        // Moves along world -Z at VSpeed units per second; for example, VSpeed 4 over a 0.02 s
        // frame moves 0.08 units.
        Vector3 position = (Vector3.back * Time.deltaTime * _enemyData.VSpeed);
        _enemy.Translate(position, Space.World);
    }

}
