/*
 * Initialize sets a local start position, tweens to the end position over _timeToMove, and removes
 * this component after 1.1 times that, e.g. 2 s gives 2.2 s.
 */
using UnityEngine;
using ObdaRex;

public class MoveFromTo : TAGameObject 
{

    public void Initialize(Vector3 _endPosition, Vector3 _initialPosition, float _timeToMove)
    {
        myTransform = transform;
        myTransform.localPosition = _initialPosition;
        LeanTween.moveLocal(gameObject,_endPosition, _timeToMove);
        LevelLoader.MakeCoroutine(new Timer(_timeToMove * 1.1f, false, OnMoveEnds).Start());
    }

    private void OnMoveEnds()
    {
        Destroy(this);
    }
}
