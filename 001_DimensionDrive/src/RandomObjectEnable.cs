/*
 * Turns TargetGameObject on for durationON seconds at random intervals between min and max
 * seconds. A new interval is drawn after each trigger.
 */
using UnityEngine;
using System.Collections;

public class RandomObjectEnable : MonoBehaviour
{
    public GameObject TargetGameObject;
    public float durationON;

    public float min=1f;
    public float max=4f;

    float blinkChance;
    float elapsed;

    // Use this for initialization
    void Start()
    {
        blinkChance = Random.Range(min, max);
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;
        // With an interval of 2.5, the target is enabled once elapsed passes 2.5. Because
        // durationON and the intervals are independent, a new coroutine may start while an earlier
        // one still waits.
        if (elapsed > blinkChance)
        {
                StartCoroutine("EnableTarget");
        
                elapsed = 0;
                blinkChance = Random.Range(min, max);
        }
    }

    IEnumerator EnableTarget()
    {
        TargetGameObject.SetActive(true);
        yield return new WaitForSeconds(durationON);
        TargetGameObject.SetActive(false);
    }
}
