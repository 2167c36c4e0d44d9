/*
 * Once this object's z reaches blendPos, eases the AmplifyColorEffect blend amount toward 1 each
 * frame and stops updating after it snaps to 1.
 */
using UnityEngine;

[RequireComponent(typeof(AmplifyColorEffect))]
public class BlendLUTAtPos : MonoBehaviour
{
	private AmplifyColorEffect colorEffect;

	public float blendPos;

	public float blendDuration;

	private float blendValue;

	private void Start()
	{
		colorEffect = GetComponent<AmplifyColorEffect>();
	}

	private void Update()
	{
		if (blendValue != 1f)
		{
			float z = base.transform.position.z;
			if (blendPos <= z)
			{
				// blendDuration is the Lerp fraction applied per frame: with 0.5, blendValue goes
				// 0, 0.5, 0.75, 0.875, 0.9375, then 0.96875, which snaps to 1.
				blendValue = Mathf.Lerp(blendValue, 1f, blendDuration);
				if (blendValue >= 0.95f)
				{
					blendValue = 1f;
				}
				colorEffect.BlendAmount = blendValue;
			}
		}
	}
}
