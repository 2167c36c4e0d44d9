using UnityEngine;

/// <summary>
/// The volumetric part of an explosion: each Initialize plays it again, growing the object from
/// nothing to its prefab scale times the given size.
/// </summary>
public class VolumetricExplosion : MonoBehaviour
{
    [SerializeField]
    private float growTime = 0.5f;

    private Vector3 originalScale;

    private void Awake()
    {
        originalScale = transform.localScale;
    }

    public void Initialize(float _size)
    {
        // A pooled explosion may still be growing from its last use.
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, originalScale * _size, growTime).setEase(LeanTweenType.easeOutCirc);
    }
}
