/*
 * Animates a LineRenderer beam. Each frame it scrolls the main texture offset in proportion to
 * elapsed time, and it widens the beam in two phases.
 */
using UnityEngine;

public class ValrirenRayControl : MonoBehaviour {

	private LineRenderer rayLineRenderer;
	private Material rayMaterial;
	
	public float scrollSpeedX = -3f;
	public float scrollSpeedY = 10f;

	public float speedWidth = 20f;

	public float finalWidth1 = 10f;
	public float finalWidth2 = 20f;

	private Vector2 offset = new Vector2(0f, 0f);

	private float startWidth;
	private float endWidth;

	void Start () 
	{
		rayLineRenderer = gameObject.GetComponent<LineRenderer>();
		// Renderer.material gives this renderer its own material instance, so the offset changes
		// affect only this beam.
		rayMaterial = rayLineRenderer.material;
	}

	// Update is called once per frame
	void Update () 
	{
		// The offset comes from absolute Time.time rather than accumulated frame time, so the
		// scroll position depends on time since startup.
		offset.x = Time.time * scrollSpeedX;
		offset.y = Time.time * scrollSpeedY;
		rayMaterial.SetTextureOffset ("_MainTex", offset);

		// Both widths start at 0. At speedWidth 20, the whole beam reaches finalWidth1 (10) after
		// about 0.5 s, and then only the end widens to finalWidth2 (20) over about another 0.5 s.
		if(startWidth < finalWidth1)
		{
			startWidth += Time.deltaTime * speedWidth;
			endWidth = startWidth;

			rayLineRenderer.SetWidth(startWidth, endWidth);
		}
		else if(endWidth < finalWidth2)
		{
			endWidth += Time.deltaTime * speedWidth;
			
			rayLineRenderer.SetWidth(startWidth, endWidth);
		}
	}
}
