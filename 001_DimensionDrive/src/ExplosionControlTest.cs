/*
 * Test explosion. Initialize starts the child VolumetricExplosion with 1, then destroys the whole
 * GameObject after timeToDestroy seconds through a Timer coroutine.
 */
using ObdaRex;
using UnityEngine;

public class ExplosionControlTest : TAGameObject
{
    public GameObject volumetricExplosion;
    Vector3 volExplosionOriginalScale;

    [SerializeField]
    public float timeToDestroy = 1f;

    void OnSpawned()
    {
		myTransform = transform;
        volExplosionOriginalScale = volumetricExplosion.transform.localScale;
    }
    public void Initialize () {
        GetComponentInChildren<VolumetricExplosion>().Initialize(1);
		StartCoroutine(new Timer(timeToDestroy, false, OnDestroyExplosion).Start());
    }

    private void OnDestroyExplosion()
    {
        Destroy(gameObject);
    }
}
