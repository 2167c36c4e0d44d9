/*
 * At start, puts this renderer's material in Unity's Transparent render queue, 3000.
 */
using UnityEngine;

public class RenderOrderFix : MonoBehaviour
{
	private int RenderAmount = 3000;

	// Use this for initialization
	void Start()
	{
		gameObject.GetComponent<Renderer>().material.renderQueue = RenderAmount;
	}
}
