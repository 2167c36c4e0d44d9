/*
 * Spawns a copy of the prefab as a child at world (1,1,1) every TimeDelay seconds from Start
 * onward. It initialises each copy's ExplosionControlTest, which later destroys that copy.
 */
using UnityEngine;

public class ExplosionsTest : MonoBehaviour
{
	public GameObject prefab;
    public float TimeDelay = 3;

    void Start () { SpawnExplosion(); }
    void SpawnExplosion () {
        Invoke ("SpawnExplosion", TimeDelay);
        GameObject go = Instantiate(prefab, Vector3.one, Quaternion.identity) as GameObject;
        go.SetActive(true);
        go.transform.parent = transform;
        go.GetComponent<ExplosionControlTest>().Initialize();
    }
}
