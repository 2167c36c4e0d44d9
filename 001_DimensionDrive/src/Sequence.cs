/*
 * Steps through four scene objects in order: each step hides the previous one and shows the next.
 * LaunchMenus raises the event that moves the game's flow to the main menu.
 */
using UnityEngine;
using ObdaRex;

public class Sequence : MonoBehaviour
{

    public GameObject Scene_1;
    public GameObject Scene_2;
    public GameObject Scene_3;
    public GameObject Scene_4;

    public void PlayScene2()
    {
        Scene_1.SetActive(false);
        Scene_2.SetActive(true);
    }
    public void PlayScene3()
    {
        Scene_2.SetActive(false);
        Scene_3.SetActive(true);
    }

    public void PlayScene4()
    {

        Scene_3.SetActive(false);
        Scene_4.SetActive(true);

    }


    public void LaunchMenus()
    {
        EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.FLOW_TO_MAIN_MENU, string.Empty));
    }


}
