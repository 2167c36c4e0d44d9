/*
 * Builds its scene around the additively loaded MR_art scene. Start creates the HUD, audio, input
 * manager and event system, then initializes FlowControl and swaps TDD-tagged texts for localized
 * text. It finally initializes the MR_SceneManager found on the SceneManager object.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Opencoding.Console;

namespace DimensionDrive.Scene
{
    public class MR_SceneLoader : TAGameObject
    {


        GameObject[] textObjs;

        void Awake()
        {
            SceneManager.LoadScene("MR_art", LoadSceneMode.Additive);



        }

        void Start()
        {
            DDSceneManager.LoadHud("HUD_MR", "HUD_MR");
            // Collected after the HUD is created, so tagged objects inside it are translated;
            // objects created later in Start are not.
            textObjs = GameObject.FindGameObjectsWithTag("TDD");
            DDSceneManager.LoadSceneBlinds(Globals.BLINDS_OPENED, Globals.BLINDS_CLOSED, string.Empty, "MainCamera");
            DDSceneManager.LoadAudio("LevelMusic_MR", "MenusSFX", "MenusSFX");

            if (Core.Configuration.GameSettings.Instance.IsShowBuild())
            {
                DDSceneManager.LoadVideoOnIdle();
            }
            DDSceneManager.LoadInputManager();
            DDSceneManager.InstantiatePrefab("EventSystem", "EventSystem");
            FlowControl.Instance.Initialize(true);
            ReplaceTDD();


            GameObject goFinder = GameObject.Find("Build Text");

            if(goFinder != null)
            {
                goFinder.GetComponent<Text>().text = Core.Configuration.GameSettings.Instance.GetBuidText();
            }

           
            // Runs last, once input, events and flow control exist; GameObject.Find returns null
            // when no SceneManager object is present, and this line then throws.
            GameObject.Find("SceneManager").GetComponent<MR_SceneManager>().OnInitialize();
        }

      

        void ReplaceTDD()
        {
            Core.Language.LocalizationManager.Instance.ReplaceTDDbyText(textObjs);

        }


    }
}
