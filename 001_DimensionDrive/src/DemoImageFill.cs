/*
 * Swings an Image's fill back and forth between empty and full at 0.2 per second, logging the fill
 * amount every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoImageFill : MonoBehaviour
{
    public Image ImageToAnimate;

    private float randomFloat;

    private float speed;

    private void Start()
    {
        this.speed = 0.2f;
    }

    private void Update()
    {
        this.ImageToAnimate.fillAmount += this.speed * Time.deltaTime;
        Debug.Log(this.ImageToAnimate.fillAmount);
        // Image clamps fillAmount to the 0–1 range, so an overshoot lands exactly on the bound and
        // the direction flips there.
        if (this.ImageToAnimate.fillAmount == 1f)
        {
            this.speed *= -1f;
        }
        if (this.ImageToAnimate.fillAmount == 0f)
        {
            this.speed *= -1f;
        }
    }
}
