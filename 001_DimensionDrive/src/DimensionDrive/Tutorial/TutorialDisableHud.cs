/*
 * Hides five named children of the HUD object and then reports completion at once, so this step
 * has no waiting phase. OnInit must run first, since OnStartTutorial reads the HUD reference it
 * stores.
 */
using System;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Input;
using UnityEngine;
using ObdaRex;
using DimensionDrive.HUD;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.UI.HUD;

namespace DimensionDrive.Tutorial
{
    public class TutorialDisableHud : ITutorial
    {
        private GameObject hud;
        private Action onTutorialFinished;

        public TutorialDisableHud() { }

        public void OnInit(Action onFinish)
        {
            onTutorialFinished = onFinish;
            hud = GameObject.Find("HUD");
        }

        public void OnStartTutorial()
        {
            ObdaRex.Utils.getChildGameObject(hud, "EnergyBars").SetActive(false);
            ObdaRex.Utils.getChildGameObject(hud, "Lives").SetActive(false);
            ObdaRex.Utils.getChildGameObject(hud, "DataCubes").SetActive(false);
            ObdaRex.Utils.getChildGameObject(hud, "Score_Multi").SetActive(false);
            ObdaRex.Utils.getChildGameObject(hud, "Shields").SetActive(false);

            // The null check lets the step run even when no finish action was given.
            if(onTutorialFinished != null)
            {
                onTutorialFinished();
            }
        }
    }
}
