/*
 * While active, scales the object between minScale and maxScale times its starting scale. It eases
 * toward each end and can pick a random speed at each turn.
 */
using UnityEngine;

public class PulsateScale : MonoBehaviour
{
	public bool active;

	Vector3 startScale;
	bool upScale = false;
	[SerializeField] float minScale = 0.5f;
	float scaleFactor = 1;
	[SerializeField] float maxScale = 1.3f;
	[SerializeField] float scaleSpeed = 10;
	[SerializeField] float scaleThreshold = 0.2f;
	[SerializeField] private bool randomize;
	[SerializeField] private float minRNDSpeed;
	[SerializeField] private float maxRNDSpeed = 2;

	// Use this for initialization
	void Start()
	{
		startScale = transform.localScale;
	}

	// Update is called once per frame
	void Update()
	{
		if (active)
			PulseScale();
	}

	void PulseScale()
	{
		// scaleFactor starts at 1 heading down. With defaults it shrinks toward 0.5, turns up at
		// 0.7, and turns down again at 1.1 on its way to 1.3.
		if (upScale)
		{
			if (scaleFactor >= maxScale - scaleThreshold)
			{
				upScale = false;
				if(randomize)
				{
					scaleSpeed = Random.Range(minRNDSpeed, maxRNDSpeed);
				}
			}

			scaleFactor = Mathf.Lerp(scaleFactor, maxScale, Time.deltaTime / scaleSpeed);
		}
		else
		{
			if (scaleFactor <= minScale + scaleThreshold)
			{
				upScale = true;
				if (randomize)
				{
					scaleSpeed = Random.Range(minRNDSpeed, maxRNDSpeed);
				}
			}
				scaleFactor = Mathf.Lerp(scaleFactor, minScale, Time.deltaTime / scaleSpeed);
		}
		transform.localScale = startScale * scaleFactor;
	}
}
