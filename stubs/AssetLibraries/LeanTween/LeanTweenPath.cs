// Stand-in for LeanTween (tweens): LeanTweenPath, an engine component holding a path's points (vec3), in the bezier
// form LeanTween.move takes: fours of start, control, control, end.
using UnityEngine;

public class LeanTweenPath : MonoBehaviour
{
    public Vector3[] vec3 = new Vector3[0];
}
