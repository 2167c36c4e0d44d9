// Stand-in for AmplifyColor (colour grading): the camera effect's component, keeping how far it blends toward its
// second colour table (BlendAmount, 0 to 1). Nothing is rendered.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    float blendAmount;

    public float BlendAmount
    {
        get { return blendAmount; }
        set { blendAmount = Mathf.Clamp01(value); }
    }
}
