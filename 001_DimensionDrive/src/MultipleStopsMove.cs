/*
 * Steps an enemy through a list of 2D offsets with a state machine kept in data. INITIAL detaches
 * the enemy from scrolling, and MOVE_NEXT starts a tween to the next offset. MOVING polls until
 * LeanTween finishes, then WAIT_AND_FIRE idles until a timer calls OnFiringEnds. That callback
 * picks the next stop, loops, or switches to LEAVE, where the enemy drifts straight.
 * MoveMultipleStops runs one state handler per call.
 */
using UnityEngine;

public class MultipleStopsMove : Move
{

    /// <summary>
    /// This class never creates data, so data and its positions must be assigned before the states
    /// run; the state and position persist across calls.
    /// </summary>
    public Data data;
    /// <summary>
    /// When true, finishing the last stop restarts at index 1, not 0.
    /// </summary>
    bool isLooping;
    Transform parent;

    public MultipleStopsMove(BASIC_MOVE_TYPES _moveType = BASIC_MOVE_TYPES.STRAIGHT, bool _isLooping = false)
    {
        MoveType = _moveType;
        isLooping = _isLooping;
    }

    public void Initialize(SF_MK _enemyData)
    {
    }

    public override void UpdateMove(Transform _enemy, Enemy _enemyData, Transform _enemyArt)
    {
    }

    public void UpdateMove(GameObject _enemy, GameObject _enemyArt, SF_MK _enemyData)
    {
    }

    private void MoveMultipleStops(GameObject _enemy, GameObject _enemyArt, float _vSpeed, float _timeFiring, Enemy _enemyData, bool _rotate)
    {
        switch (data.state)
        {
            case Data.MULTIPLE_STEPS.INITIAL:
                OnStart(_enemy.transform);
                break;
            case Data.MULTIPLE_STEPS.LOOK_POSITION:
                break;
            case Data.MULTIPLE_STEPS.LOOK_PLAYER:
                break;
            case Data.MULTIPLE_STEPS.MOVE_NEXT:
                OnMoveNext(_enemy, _enemyArt, _vSpeed, _rotate);
                break;
            case Data.MULTIPLE_STEPS.MOVING:
                OnMoving(_enemy, _timeFiring, _rotate);
                break;
            case Data.MULTIPLE_STEPS.WAIT_AND_FIRE:
                break;
            case Data.MULTIPLE_STEPS.LEAVE:
                OnLeave(_enemy.transform, _enemyData, _rotate);
                break;
        }
    }

    private void OnStart(Transform _enemy)
    {
        // The original parent must be read before StopEnemyScroll replaces it.
        parent = _enemy.parent;
        StopEnemyScroll(_enemy);
        data.state = Data.MULTIPLE_STEPS.MOVE_NEXT;
    }

    private void OnMoveNext(GameObject _enemy, GameObject _enemyArt, float _vSpeed, bool _rotate)
    {

        if (data.positions.Length > 0)
        {
            int pos = data.position;
            // The target adds the offset's x and y to the current local position and keeps z:
            // local (0, 5, 20) with offset (3, -2) gives (3, 3, 20).
            Vector3 to = new Vector3(_enemy.transform.localPosition.x + data.positions[pos].x,
                                        _enemy.transform.localPosition.y + data.positions[pos].y, _enemy.transform.localPosition.z);
            data.state = Data.MULTIPLE_STEPS.MOVING;

            // The offset's signs choose the banking axis: x > 0 gives a z sign of -1 and y > 0
            // gives an x sign of 1, so offset (3, -2) banks about (-1, 0, -1).
            data.tween = tweenSpeed(_enemy, _enemyArt,
                to,
                _vSpeed,
                (int)(data.positions[pos].x > 0 ? -1 : data.positions[pos].x < 0 ? 1 : 0),
                (int)(data.positions[pos].y > 0 ? 1 : data.positions[pos].y < 0 ? -1 : 0), _rotate);
        }
        else
        {
            data.state = Data.MULTIPLE_STEPS.LEAVE;
        }

    }

    private void OnMoving(GameObject _enemy, float _timeFiring, bool _rotates)
    {
        if (!LeanTween.isTweening(_enemy))
        {   // Reached destination
            data.position++;
            // With three offsets, arriving at index 2 makes position 3, and 3 <= 3 still starts
            // the wait. OnFiringEnds then finds 3 < 3 false and loops or leaves.
            if (data.position <= data.positions.Length)
            {
                // WAIT_AND_FIRE does nothing per frame, so only this callback moves the state on.
                LevelLoader.MakeCoroutine(ObdaRex.Timer.Start(_timeFiring, OnFiringEnds));
                data.state = Data.MULTIPLE_STEPS.WAIT_AND_FIRE;

                if (_rotates)
                {
                    _enemy.transform.rotation = Quaternion.identity;
                }
            }
        }
    }


    private void OnFiringEnds()
    {
        if (data.position < data.positions.Length)
        {
            data.state = Data.MULTIPLE_STEPS.MOVE_NEXT;
        }
        else if (isLooping)
        {
            // With three offsets, the first pass visits 0, 1 and 2, and each looping pass visits
            // only 1 and 2.
            data.position = 1;
            data.state = Data.MULTIPLE_STEPS.MOVE_NEXT;
        }
        else
        {
            data.state = Data.MULTIPLE_STEPS.LEAVE;
        }
    }

    private void OnLeave(Transform _enemy, Enemy _enemyData, bool _rotates)
    {
        if (_rotates)
        {
            _enemy.transform.rotation = Quaternion.identity;
        }
        MoveStraigth(_enemy, _enemyData);
    }

    public class Data
    {
        public MULTIPLE_STEPS state;
        public int position;
        public Vector2[] positions;
        public LTDescr tween;

        public enum MULTIPLE_STEPS
        {
            INITIAL, LOOK_POSITION, LOOK_PLAYER, MOVE_NEXT, MOVING, WAIT_AND_FIRE, LEAVE
        }
    }
}
