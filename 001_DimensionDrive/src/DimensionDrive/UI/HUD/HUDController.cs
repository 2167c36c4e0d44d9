/*
 * Routes gameplay events to the HUD's sub-controllers. Start subscribes one handler to ten event
 * types, and OnEvent dispatches each to the energy, lives, score, data-cube or shield controller.
 * Restart events reset every element through OnHideHUDElements, and the level-enter event shows
 * them again through OnShowHUDElements. The nested ScoreCounter splits a score gain into timed
 * steps, and CheckEnergyBars starts or stops a pulsing low-energy warning on a bar.
 */
using System;
using System.Collections;
using DimensionDrive.Core.Score;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;

namespace DimensionDrive.UI.HUD
{
    public class HUDController : TAGameObject
    {
        /// <summary>
        /// Holds the step size, the target value and the step interval for counting a shown score
        /// up to FinalScore, using one Timer at a time.
        /// </summary>
        private class ScoreCounter
        {
            private Timer timer;

            public float ScoreIncrease { get; set; }

            public float FinalScore { get; set; }

            public float RepeatTime { get; set; }

            public ScoreCounter()
            {
                RepeatTime = 0.01f;
                timer = new Timer(0f, false, null);
            }

            public IEnumerator StartCounter(Action _callback)
            {
                // Stops the previous timer before replacing it, so a new count does not run
                // alongside an old one.
                timer.Stop();
                timer = new Timer(RepeatTime, false, _callback);
                // Returns the timer's enumerator; the caller must run it as a coroutine for the
                // callback to fire.
                return timer.Start();
            }

            public void BuildCounterEffect(float _pointsToIncrease, float _finalScore)
            {
                FinalScore = _finalScore;
                // Gains over 100 are split into 100 steps and smaller gains into 10. For example,
                // 250 points gives steps of 2.5 and 40 points gives steps of 4, both every 0.01 s.
                if (_pointsToIncrease > 100f)
                {
                    ScoreIncrease = _pointsToIncrease / 100f;
                    RepeatTime = 0.01f;
                }
                else
                {
                    ScoreIncrease = _pointsToIncrease / 10f;
                    RepeatTime = 0.01f;
                }
            }
        }

        [SerializeField]
        private HUDDataCubesController dataCubesController;

        [SerializeField]
        private HUDShieldController shieldController;

        [SerializeField]
        private HUDLivesController livesController;

        [SerializeField]
        private HUDScoreController scoreController;

        [SerializeField]
        private HUDEnergyBarsController energyBarsController;

        [SerializeField]
        private GameObject YesNoGO;

        private const float MAX_ENERGY_TILE = 7f;

        private const float MIN_ENERGY_TILE = 0f;

        public GameObject GetYesNoContainer()
        {
            return YesNoGO;
        }

        private void Awake()
        {
        }

        private void Start()
        {
            EventManager.Instance.AddEventListener(Globals.UPDATE_ENERGY, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.SCORE_UPDATED, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE_UPDATED, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.START_SCROLL, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.UPDATE_SHIELD, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.PLAYER_LEVEL_ENTER_ENDED, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.UPDATE_PLAYER_LIVES, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent, null);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent, null);
        }

        public void OnInitialize()
        {
            OnUpdatePlayerLives();
            OnScoreUpdate();
            OnScoreUpdate();
            OnShieldUpdate();
        }

        public void OnEvent(ObdaRex.EventType _e)
        {
            if (_e.type == Globals.UPDATE_ENERGY)
            {
                energyBarsController.OnEnergyUpdate();
            }
            else if (_e.type == Globals.PLAYER_DIED)
            {
                // A death changes both lives and energy, so both displays refresh.
                OnUpdatePlayerLives();
                energyBarsController.OnEnergyUpdate();
            }
            else if (_e.type == Globals.SCORE_UPDATED)
            {
                scoreController.OnScoreUpdate();
            }
            else if (_e.type.Equals(Globals.START_SCROLL))
            {
                OnLevelStarts();
            }
            else if (_e.type.Equals(Globals.PU_DATA_CUBE_UPDATED))
            {
                dataCubesController.OnPickUpdDataCube();
            }
            else if (_e.type.Equals(Globals.UPDATE_SHIELD))
            {
                shieldController.OnShieldUpdate();
            }
            else if (_e.type.Equals(Globals.PLAYER_LEVEL_ENTER_ENDED))
            {
                OnShowHUDElements();
            }
            else if (_e.type.Equals(Globals.UPDATE_PLAYER_LIVES))
            {
                OnUpdatePlayerLives();
            }
            else if (_e.type.Equals(Globals.PLAYER_RESTART_LEVEL) || _e.type.Equals(Globals.PLAYER_RESTART_LEVEL_DIED))
            {
                // Both restart variants reset all elements, energy bars included, because the
                // parameter defaults to not sparing them.
                OnHideHUDElements();
            }
        }

        /// <summary>
        /// Puts every sub-controller back in its initialized state; passing true leaves the energy
        /// bars as they are.
        /// </summary>
        public void OnHideHUDElements(bool _showEnergy = false)
        {
            dataCubesController.OnInitialize();
            shieldController.OnInitialize();
            livesController.OnInitialize();
            scoreController.OnInitialize();
            if (!_showEnergy)
            {
                energyBarsController.OnInitialize();
            }
        }

        /// <summary>
        /// Counterpart of OnHideHUDElements, run when the player's level entry ends: it shows each
        /// element and clears the data-cube icons.
        /// </summary>
        public void OnShowHUDElements()
        {
            dataCubesController.OnResetDatacubesMenu();
            shieldController.OnEnableShields();
            livesController.OnEnableLives();
            scoreController.OnEnableScore();
            energyBarsController.OnEnableBars();
        }

        private void OnShieldUpdate()
        {
            int num = GameCore.Instance.player1.shield;
        }

        private void OnDataCube()
        {
        }

        private void OnLevelStarts()
        {
        }

        private void OnScoreUpdate()
        {
        }

        private void OnUpdateScoreCounter()
        {
        }

        private void OnEnergyUpdate()
        {
        }

        /// <summary>
        /// Below the warning level, the pulse is added only if the object is not already tweening,
        /// so loops do not stack. Above the level, a running pulse is cancelled, and exactly at it
        /// nothing changes. For example, with a warning level of 2, energy 1 starts the pulse, 3
        /// stops it and 2 keeps the current state.
        /// </summary>
        private void CheckEnergyBars(float _ennergy, float _energyWarning, GameObject _go, RectTransform _rect, Image _img)
        {
            if (_ennergy < _energyWarning)
            {
                if (!LeanTween.isTweening(_go))
                {
                    AddEnergyAnim(_go, _rect);
                }
            }
            else if (_ennergy > _energyWarning && LeanTween.isTweening(_go))
            {
                CancelEnergyAnim(_go, _img);
            }
        }

        private void AddEnergyAnim(GameObject _go, RectTransform _rect)
        {
            // Both tweens ping-pong endlessly over 0.3 s, tinting toward red and stretching the
            // height to 1.5, until CancelEnergyAnim runs.
            LeanTween.color(_rect, new Color(1f, 0.345f, 0.345f, 1f), 0.3f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
            LeanTween.scale(_go, new Vector3(1f, 1.5f, 1f), 0.3f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
        }

        private void CancelEnergyAnim(GameObject _go, Image _img)
        {
            // Cancelling leaves mid-tween values behind, so the color and scale are reset to white
            // and 1 explicitly.
            LeanTween.cancel(_go);
            _img.color = Vector4.one;
            _go.transform.localScale = Vector3.one;
        }

        private void OnUpdatePlayerLives()
        {
            livesController.OnUpdateLives();
        }
    }
}
