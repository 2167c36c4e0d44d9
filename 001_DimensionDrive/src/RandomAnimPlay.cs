/*
 * Replays one Animator state at random intervals, each drawn between min and max seconds. For
 * example, a draw of 5.3 plays the state after 5.3 seconds and then draws again.
 */
using UnityEngine;

public class RandomAnimPlay : MonoBehaviour
{
	public string AnimationName;
	private Animator anim = null;
	private float blinkChance = 0f;
	private float elapsed = 0f;
	public float min = 2f;
	public float max = 8f;

	// Use this for initialization
	void Start()
	{
		anim = GetComponent<Animator>();
		blinkChance = Random.Range(min, max);
	}

	// Update is called once per frame
	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed > blinkChance)
		{
			anim.Play(AnimationName);
			elapsed = 0f;
			blinkChance = Random.Range(min, max);
		}
	}
}
