/*
 * Scrolls the renderer's main texture by setting its offset to elapsed game time times the
 * per-axis speeds, so a speed of 0.5 shifts it half a tile per second.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour
{

    Renderer rend;
    public float scrollSpeedX = 0.5f;
    public float scrollSpeedY = 0.5f;

    //---------------
    // Use this for initialization
    //---------------
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    //---------------
    // Update is called once per frame
    //---------------
    void Update()
	{
        float offsetX = Time.time * scrollSpeedX;
        float offsetY = Time.time * scrollSpeedY;
        rend.material.mainTextureOffset = new Vector2 (offsetX, offsetY);
	}
}
