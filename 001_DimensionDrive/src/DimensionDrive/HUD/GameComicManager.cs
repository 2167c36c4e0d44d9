/*
 * Runs a level's comic dialog sequences. Start loads the level's dialog JSON from Resources and
 * listens for the level-start, level-end and respawn animation events. Each starter picks a dialog
 * array, marks the sequence as large and input-driven (start, end) or small and time-driven
 * (respawn), and slides the first speaker's panel on screen. OnNextComic then steps currentTextID
 * through the array, handing each line to the controller for its side and size; that controller's
 * finish callback calls OnNextComic again. Past the last line both panels slide off, and
 * OnComicEnded raises the stored end event and turns the comic camera off.
 */
using System;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using Rewired;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.HUD
{
    /// <summary>
    /// Field names must match the keys of the level dialog JSON read by JsonUtility.
    /// </summary>
    [Serializable]
    public class LevelDialogsData
    {
        public RegularDialogData[] init_data;

        public RegDataArray[] respawn_data;

        public RegularDialogData[] boss_data;

        public RegularDialogData[] end_data;
    }

    /// <summary>
    /// Wraps an inner array because JsonUtility cannot deserialize an array of arrays directly.
    /// </summary>
    [Serializable]
    public class RegDataArray
    {
        public RegularDialogData[] data_array;
    }

    [Serializable]
    public class RegularDialogData
    {
        /// <summary>
        /// Localization key for the line's text; a null value ends the sequence early in
        /// OnNextComic.
        /// </summary>
        public string tdd;

        public string icon;

        /// <summary>
        /// Selects the left or right panel and controller for this line.
        /// </summary>
        public bool isLeft;
    }

    [Serializable]
    public class LevelDialogs
    {
       /// <summary>
       /// Root of the dialog JSON, which nests everything under a data key.
       /// </summary>
       public LevelDialogsData data; 
    }

    public class GameComicManager : TAGameObject, IResetableObject
    {
        [SerializeField]
        private RectTransform leftObject;

        [SerializeField]
        private RectTransform rightObject;

        [SerializeField]
        private RectTransform leftObjectSmall;

        [SerializeField]
        private RectTransform rightObjectSmall;

        [SerializeField]
        private Camera comicCamera;

        [SerializeField]
        private GameComicController leftController;

        [SerializeField]
        private GameComicController rightController;

        [SerializeField]
        private GameComicController leftControllerSmall;

        [SerializeField]
        private GameComicController rightControllerSmall;

        /// <summary>
        /// Duration of a full slide in or out; the reset slide-out uses half of it.
        /// </summary>
        [SerializeField]
        private float comicTransitionTime = 1f;

        private LevelDialogs ld;

        /// <summary>
        /// Index of the line being shown: -1 before the first panel arrives, and reaching the array
        /// length ends the sequence.
        /// </summary>
        private int currentTextID;

        /// <summary>
        /// Event type raised by OnComicEnded, set by each starter method.
        /// </summary>
        private string endAnimEvt;

        private bool isDrivenByTime;

        private RegularDialogData[] currentDialog;

        private bool isSmallDialog;

        private void Awake()
        {
            // Pushes every panel 1700 units off its side so that none shows before a sequence; the
            // small panels are null-checked and may be unassigned.
            leftObject.localPosition += new Vector3(-1700f, 0f, 0f);
            if (leftObjectSmall != null)
            {
                leftObjectSmall.localPosition += new Vector3(-1700f, 0f, 0f);
            }
            rightObject.localPosition += new Vector3(1700f, 0f, 0f);
            if (rightObjectSmall != null)
            {
                rightObjectSmall.localPosition += new Vector3(1700f, 0f, 0f);
            }
            comicCamera.enabled = false;
        }

        private void Start()
        {
            // The dialog file is named after the scene of the current level and lives under
            // scene_conf/level_dialogs in Resources.
            string sceneForLevel = GameSettings.Instance.LevelsConf.GetSceneForLevel(GameCore.Instance.CurrentLevel);
            ld = JsonUtility.FromJson<LevelDialogs>((Resources.Load("scene_conf/level_dialogs/" + sceneForLevel) as TextAsset).text);
            EventManager.Instance.AddEventListener(Globals.START_ANIMATION_INIT_LEVEL, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.START_ANIMATION_END_LEVEL, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.START_ANIMATION_RESPAWN, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.END_ANIMATION_RESPAWN, OnEvent, null);
            GameLogic.Instance.RegisterResetableObject(this);
            // Runs the reset slide-out once so that all panels start off screen.
            OnPlayerDied();
        }

        public void OnPlayerDied()
        {
            LeanTween.move(leftObject, new Vector3(-1700f, 0f, 0f), comicTransitionTime / 2f).setEase(LeanTweenType.easeInOutBack);
            LeanTween.move(rightObject, new Vector3(1700f, 0f, 0f), comicTransitionTime / 2f).setEase(LeanTweenType.easeInOutBack);
            LeanTween.move(leftObjectSmall, new Vector3(-1700f, 0f, 0f), comicTransitionTime / 2f).setEase(LeanTweenType.easeInOutBack);
            LeanTween.move(rightObjectSmall, new Vector3(1700f, 0f, 0f), comicTransitionTime / 2f).setEase(LeanTweenType.easeInOutBack);
        }

        private void OnEvent(ObdaRex.EventType _evt)
        {
            if (_evt.type.Equals(Globals.START_ANIMATION_INIT_LEVEL))
            {
                OnStartInitLevel();
            }
            else if (_evt.type.Equals(Globals.START_ANIMATION_END_LEVEL))
            {
                OnStartEndLevel();
            }
            else if (_evt.type.Equals(Globals.START_ANIMATION_RESPAWN))
            {
                OnStartRespawnAnim();
            }
            else if (_evt.type.Equals(Globals.END_ANIMATION_RESPAWN))
            {
                OnPlayerDiedEnded();
            }
        }

        public void OnStartInitLevel()
        {
            GameCore.Instance.IsGameComic = true;
            endAnimEvt = Globals.ANIM_INIT_LEVEL_ENDED;
            currentTextID = -1;
            currentDialog = ld.data.init_data;
            isDrivenByTime = false;
            // Nudges both large panels further out so the slide-in starts off screen.
            leftObject.localPosition += new Vector3(-1700f, 0f, 0f);
            rightObject.localPosition += new Vector3(1700f, 0f, 0f);
            // Needs at least one line. The first line's side decides which panel slides in, and
            // the panel's arrival starts the dialog through OnNextComic.
            if (currentDialog[0].isLeft)
            {
                LeanTween.move(leftObject, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            else
            {
                LeanTween.move(rightObject, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            comicCamera.enabled = true;
            isSmallDialog = false;
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Appear);
        }

        /// <summary>
        /// Same flow as OnStartInitLevel, but with end_data and ANIM_END_LEVEL_ENDED.
        /// </summary>
        public void OnStartEndLevel()
        {
            GameCore.Instance.IsGameComic = true;
            endAnimEvt = Globals.ANIM_END_LEVEL_ENDED;
            currentTextID = -1;
            currentDialog = ld.data.end_data;
            isDrivenByTime = false;
            leftObject.localPosition += new Vector3(-1700f, 0f, 0f);
            rightObject.localPosition += new Vector3(1700f, 0f, 0f);
            if (currentDialog[0].isLeft)
            {
                LeanTween.move(leftObject, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            else
            {
                LeanTween.move(rightObject, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            comicCamera.enabled = true;
            isSmallDialog = false;
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Appear);
        }

        public void OnStartRespawnAnim()
        {
            // Unlike the level start and end, a respawn sequence sets no end event name and leaves
            // IsGameComic unchanged.
            endAnimEvt = string.Empty;
            currentTextID = -1;
            // Random.Range with int bounds excludes the upper bound 5, so this picks one of
            // entries 0 to 4; respawn_data needs at least five entries.
            currentDialog = ld.data.respawn_data[UnityEngine.Random.Range(0, 5)].data_array;
            isDrivenByTime = true;
            leftObject.localPosition += new Vector3(-1700f, 0f, 0f);
            rightObject.localPosition += new Vector3(1700f, 0f, 0f);
            if (currentDialog[0].isLeft)
            {
                LeanTween.move(leftObjectSmall, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            else
            {
                LeanTween.move(rightObjectSmall, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnNextComic);
            }
            comicCamera.enabled = true;
            isSmallDialog = true;
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Appear);
        }

        private void OnShowNextComic()
        {
            if (currentTextID >= currentDialog.Length)
            {
                return;
            }
            // Chooses one of four controllers by the line's side and the sequence size. It passes
            // OnNextComic as the finish callback, so each finished line advances the sequence.
            if (currentDialog[currentTextID].isLeft)
            {
                if (!isSmallDialog)
                {
                    leftController.OnStart(currentDialog[currentTextID], OnNextComic, isDrivenByTime, true);
                }
                else
                {
                    leftControllerSmall.OnStart(currentDialog[currentTextID], OnNextComic, isDrivenByTime, true);
                }
            }
            else if (!isSmallDialog)
            {
                rightController.OnStart(currentDialog[currentTextID], OnNextComic, isDrivenByTime, true);
            }
            else
            {
                rightControllerSmall.OnStart(currentDialog[currentTextID], OnNextComic, isDrivenByTime, true);
            }
        }

        private void OnNextComic()
        {
            currentTextID++;
            // For the second line, the panel for its side slides in first, and the line is shown
            // once the panel arrives; only the first speaker's panel came in at the start. This
            // step expects at least two lines.
            if (currentTextID == 1)
            {
                if (currentDialog[1].isLeft)
                {
                    LeanTween.move((!isSmallDialog) ? leftObject : leftObjectSmall, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnShowNextComic);
                }
                else
                {
                    LeanTween.move((!isSmallDialog) ? rightObject : rightObjectSmall, Vector3.zero, comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnShowNextComic);
                }
                DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Appear);
                return;
            }
            // Later lines are shown at once while lines with a non-null tdd remain. For example,
            // with three lines, IDs 0 and 2 are shown here, ID 1 takes the slide-in branch above,
            // and ID 3 ends the sequence.
            if (currentDialog.Length > currentTextID && currentDialog[currentTextID].tdd != null)
            {
                OnShowNextComic();
                return;
            }
            // Both panels of the current size slide out, and only the left tween reports
            // completion, so OnComicEnded runs once.
            LeanTween.move((!isSmallDialog) ? leftObject : leftObjectSmall, new Vector3(-1700f, 0f, 0f), comicTransitionTime).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnComicEnded);
            LeanTween.move((!isSmallDialog) ? rightObject : rightObjectSmall, new Vector3(1700f, 0f, 0f), comicTransitionTime).setEase(LeanTweenType.easeInOutBack);
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Leave);
        }

        private void OnComicEnded()
        {
            // Raises the end event only while the comic camera is on, which a starter method
            // turned on; then it turns the camera off and clears the comic flag.
            if (comicCamera.enabled)
            {
                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(endAnimEvt, string.Empty, null));
            }
            comicCamera.enabled = false;
            GameCore.Instance.IsGameComic = false;
        }

        private void OnPlayerDiedEnded()
        {
        }
    }
}
