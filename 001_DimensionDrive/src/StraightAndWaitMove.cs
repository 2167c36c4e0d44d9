/*
 * Drifts an enemy straight, stops it, then sends it straight on, driven by the state in data.
 * INITIAL detaches the enemy from scrolling and starts a timer whose callback switches MOVE to
 * PREPARE_FIRE. PREPARE_FIRE starts a second timer and waits, and that timer's callback moves to
 * PREPARE_TO_LIVE. That state resets the art rotation before LEAVE drifts straight again.
 */
using UnityEngine;

public class StraightAndWaitMove : Move
{
    public class StrWaitData
    {
        public STR_WAIT_STEPS state;
        public float elapsed;

        public enum STR_WAIT_STEPS
        {
            INITIAL, MOVE, MOVING, PREPARE_FIRE, WAIT_AND_FIRE, PREPARE_TO_LIVE, LEAVE
        }
    }
    StrWaitData data;

    public StraightAndWaitMove(BASIC_MOVE_TYPES _moveType= BASIC_MOVE_TYPES.STRAIGHT)
    {
        MoveType = _moveType;
        if (data == null)
        {
            data = new StrWaitData() { state = StrWaitData.STR_WAIT_STEPS.INITIAL, elapsed = 0f };
        }
    }

    /// <summary>
    /// Returns the live state object, so changes made through it affect the next UpdateMove.
    /// </summary>
    public StrWaitData Data { get { return data; } }

    public override void UpdateMove(Transform _codeObj, Enemy _enemyData, Transform _artObj = null)
    {
        MoveStraightAndWait(_codeObj, _enemyData, _artObj);
    }

    private void MoveStraightAndWait(Transform _codeObj, Enemy _enemyData, Transform _artObj = null)
    {
        switch (data.state)
        {
            case StrWaitData.STR_WAIT_STEPS.INITIAL:
                OnInitialize(_codeObj);                    
                break;
            case StrWaitData.STR_WAIT_STEPS.MOVE:
                OnEnemyMove(_codeObj, _enemyData);    
                break;
            case StrWaitData.STR_WAIT_STEPS.PREPARE_FIRE:
                OnPrepareFire(_codeObj, _enemyData, _artObj);
                break;
            // No movement is applied while waiting; only OnFireEnds leaves this state.
            case StrWaitData.STR_WAIT_STEPS.WAIT_AND_FIRE:
                break;
            case StrWaitData.STR_WAIT_STEPS.PREPARE_TO_LIVE:
                PrepareToLeave(_artObj);
                break;
            case StrWaitData.STR_WAIT_STEPS.LEAVE:
                OnLeave(_codeObj, _enemyData);
                break;
        }
    }


    private void OnInitialize(Transform _codeObj)
    {
        StopEnemyScroll(_codeObj);
        // The state changes before the timer starts so this runs only once; if it stayed INITIAL,
        // every frame would start another timer.
        data.state = StrWaitData.STR_WAIT_STEPS.MOVE;
        LevelLoader.MakeCoroutine(new ObdaRex.Timer(1, false, OnInitialMoveEnds).Start());
    }

    private void OnEnemyMove(Transform _codeObj, Enemy _enemyData)
    {
        MoveStraigth(_codeObj, _enemyData);
    }

    private void OnPrepareFire(Transform _codeObj, Enemy _enemyData, Transform _artObj = null)
    {
        data.state = StrWaitData.STR_WAIT_STEPS.WAIT_AND_FIRE;
        // The timer fires once after 1 second and ends the wait.
        LevelLoader.MakeCoroutine(new ObdaRex.Timer(1, false, OnFireEnds).Start());
    }

    private void PrepareToLeave(Transform _artObj)
    {
        data.state = StrWaitData.STR_WAIT_STEPS.LEAVE;
        // _artObj must be passed here, despite its null default.
        _artObj.rotation = Quaternion.identity;
    }

    private void OnLeave(Transform _codeObj, Enemy _enemyData)
    {
        MoveStraigth(_codeObj, _enemyData);
    }
    private void OnInitialMoveEnds()
    {
        data.state = StrWaitData.STR_WAIT_STEPS.PREPARE_FIRE;
    }

    private void OnFireEnds()
    {
        data.state = StrWaitData.STR_WAIT_STEPS.PREPARE_TO_LIVE;
    }

    private void OnInitialEnded()
    {
        // Has the same effect as OnInitialMoveEnds.
        data.state = StrWaitData.STR_WAIT_STEPS.PREPARE_FIRE;
    }

}
