/*
 * Initialize cancels the object's tweens, starts an endless easeShake rotation about local x with
 * amplitude _shakeAmount, and lets a value tween shrink that amplitude to 0 over _dropOffTime.
 */
using UnityEngine;
using ObdaRex;

public class ShakeObject : TAGameObject
{
	public void Initialize(float _shakeAmount,float _shakePeriodTime, float _dropOffTime)
    {

        LeanTween.cancel(gameObject);

        LTDescr shakeTween = LeanTween.rotateAroundLocal(gameObject, new Vector3(1f, 0f, 0f), _shakeAmount, _shakePeriodTime).
                setEase(LeanTweenType.easeShake).
                setLoopClamp().
                setRepeat(-1);
                
        LeanTween.value(gameObject, _shakeAmount, 0.0f, _dropOffTime).
                setOnUpdate((float val) =>
                {
                    shakeTween.setTo(new Vector3(1f, 0f, 0f) * val);
                }).
                setEase(LeanTweenType.easeOutQuad);

        // Component removal waits 1.2 times the drop-off, e.g. 2 s gives 2.4 s.
        Destroy(this, _dropOffTime * 1.2f);

	}
}
