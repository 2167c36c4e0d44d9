// Stand-in for AmplifyColor (colour grading): the camera effect's component, keeping how far it blends toward its
// second colour table (BlendAmount, 0 to 1). Nothing is rendered.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public float BlendAmount { get; set; }
}
