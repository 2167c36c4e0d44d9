/*
 * While active, eases the material's _TintColor back and forth between col1 and col2. It can pick
 * a new random speed at each turn.
 */
using UnityEngine;

public class PulsateColor : MonoBehaviour
{
	public bool active;

	[SerializeField] private Color currCol = Color.white;
    [SerializeField] private Color col1 = Color.white;
	[SerializeField] Color col2 = Color.white;
	bool upColor = false;
	float colorTimer;
	[SerializeField] float colorSpeed = 10;
	[SerializeField] float colorThreshold = 0.2f;
	[SerializeField] private bool randomizeCLR;
	[SerializeField] private float minRNDSpeed;
	[SerializeField] private float maxRNDSpeed = 2;

	void Start()
	{
		// Starting from the material's current tint means the first pulse eases from that color.
		currCol = GetComponent<Renderer>().material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	void Update()
	{
		if(active)
			PulseColor();
	}

	void PulseColor()
	{
		// The timer eases toward 1 or 0 by Time.deltaTime / colorSpeed, so a larger colorSpeed is
		// slower. Easing never quite reaches the end, so the direction flips past 1 -
		// colorThreshold or colorThreshold, which is 0.8 and 0.2 by default. The color only
		// follows the timer.
		if (upColor)
		{
			if (colorTimer >= 1 - colorThreshold)
			{
				upColor = false;
				if (randomizeCLR)
				{
					colorSpeed = Random.Range(minRNDSpeed, maxRNDSpeed);
				}
			}

			colorTimer = Mathf.Lerp(colorTimer, 1, Time.deltaTime / colorSpeed);
			currCol = Color.Lerp(currCol, col2, Time.deltaTime / colorSpeed);
		}
		else
		{
			if (colorTimer <= colorThreshold)
			{
				upColor = true;
				if (randomizeCLR)
				{
					colorSpeed = Random.Range(minRNDSpeed, maxRNDSpeed);
				}
			}
			colorTimer = Mathf.Lerp(colorTimer, 0, Time.deltaTime / colorSpeed);
			currCol = Color.Lerp(currCol, col1, Time.deltaTime / colorSpeed);
		}

		GetComponent<Renderer>().material.SetColor("_TintColor", currCol);
	}
}
