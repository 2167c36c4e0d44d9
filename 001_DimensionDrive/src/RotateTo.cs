/*
 * Tweens this object by angle around axis over rotatingTime, optionally back by -angle over half
 * that time, then calls the optional callback and removes this component. Initialize has to be
 * called before Start reads the stored fields.
 */
using UnityEngine;
using ObdaRex;
using System;

public class RotateTo : TAGameObject {
	
	#region Variables
	//Enums
	enum ROT_STATES
	{
		ROTATING_IN,
		ROTATING_BACK
	}
	
	//Private
	ROT_STATES state;
	float angle;
	float rotatingTime;
	bool isRotatingBack;
	LTDescr tweanDesc;
	Vector3 axis;
	Action callback;
	#endregion
	
	#region Start, Pause, Resume
	void Start()
	{
		myTransform = transform;
		tweanDesc = LeanTween.rotateAroundLocal(transform.gameObject, axis, angle, rotatingTime);
		tweanDesc.setOnComplete(OnTweanCompleted);
		state = ROT_STATES.ROTATING_IN;
	}
	#endregion
	
	#region Initialize
	public void Initialize(float _angle, Vector3 _axis, float _rotatingTime, bool _isRotatingBack = true, Action _callback = null)
	{
		angle = _angle;
		rotatingTime = _rotatingTime;
		isRotatingBack = _isRotatingBack;
		axis = _axis;
		callback = _callback;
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
				// For example, angle 45 over 2 seconds returns by -45 over 1 second.
				tweanDesc = LeanTween.rotateAroundLocal(myTransform.gameObject, axis, angle * -1, rotatingTime / 2);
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
		// The callback runs once, after the last leg ends and before the component is destroyed.
		if(callback != null)
			callback();
		Destroy(this);
	}
	#endregion
}
