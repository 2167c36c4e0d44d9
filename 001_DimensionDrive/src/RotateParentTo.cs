/*
 * Rotates this object's parent around a local axis by angle over rotatingTime, optionally turns it
 * back by the same angle in half the time, then removes this component. Initialize must run before
 * Start, since Start reads the stored angle, axis and time, and the state field tells the
 * completion callback which leg just ended.
 */
using UnityEngine;
using ObdaRex;

public class RotateParentTo : TAGameObject 
{
    #region Variables
    //Enums
    enum ROT_STATES
    {
        ROTATING_IN,
        ROTATING_BACK
    }

    //Private
    private ROT_STATES state;
    private float angle;
	private float rotatingTime;
	private bool isRotatingBack;
	private LTDescr tweanDesc;
    private Vector3 axis;
    #endregion

    #region Start, Pause, Resume
    void Start()
    {
        myTransform = transform;
		// Needs a parent transform, because the tween moves the parent and not this object.
		tweanDesc = LeanTween.rotateAroundLocal(myTransform.parent.gameObject, axis, angle, rotatingTime);
		tweanDesc.setOnComplete(OnTweanCompleted);
        state = ROT_STATES.ROTATING_IN;
    }
    #endregion

    #region Initialize
    public void Initialize(float _angle, float _rotatingTime, bool _isRotatingBack = true)
    {
        Initialize(_angle, Vector3.forward, _rotatingTime, _isRotatingBack);
    }
	
	public void Initialize(float _angle, Vector3 _axis, float _rotatingTime, bool _isRotatingBack = true)
    {
        angle = _angle;
		rotatingTime = _rotatingTime;
		isRotatingBack = _isRotatingBack;
        axis = _axis;
    }
    #endregion

    #region OnTweanCompleted
    void OnTweanCompleted()
    {
        if (state == ROT_STATES.ROTATING_IN)
        {
            if (isRotatingBack)
            {
                state = ROT_STATES.ROTATING_BACK;
                // With angle 90 over 1 second, the return leg turns -90 over 0.5 seconds.
                tweanDesc = LeanTween.rotateAroundLocal(myTransform.parent.gameObject, axis, angle * -1, rotatingTime / 2);
				tweanDesc.setOnComplete(OnTweanCompleted);
            }
            else
            {
                OnRotatingEnds();
            }

        }
        else if (state == ROT_STATES.ROTATING_BACK)
        {
            OnRotatingEnds();
        }
    }
    #endregion

    #region OnRotatingEnds
    void OnRotatingEnds()
	{
		// Destroys only this component; the object and its parent stay.
		Destroy(this);
	}
    #endregion
}
