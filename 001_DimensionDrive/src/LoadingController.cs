/*
 * Hides the cursor, initializes FlowControl and shows one of three loading objects, chosen by the
 * current level.
 */
using ObdaRex;
using UnityEngine;

public class LoadingController : TAGameObject
{
    [SerializeField]
    private GameObject[] loadingObjects;

    
    void Awake()
    {
        Cursor.visible = false;

        FlowControl.Instance.Initialize(true);

        for (int i = 0; i < loadingObjects.Length; i++)
        {
            loadingObjects[i].SetActive(false);
        }

        // Levels below 5 use entry 0, levels 5 to 8 use entry 1, and the rest use entry 2, so the
        // array needs three entries.
        if (GameCore.Instance.CurrentLevel < 5)
        {
            loadingObjects[0].SetActive(true);
        }
        else if(GameCore.Instance.CurrentLevel < 9)
        {
            loadingObjects[1].SetActive(true);
        }
        else
        {
            loadingObjects[2].SetActive(true);
        }


    }
}
