using UnityEngine;
using DimensionDrive;
using DimensionDrive.Input;
using DimensionDrive.Audio;
using ObdaRex;
using DimensionDrive.Core.Configuration;
using EventType = ObdaRex.EventType;

/// <summary>
/// Class that processes the logic of pause menu
/// </summary>
public class PauseMenuLogic : TAGameObject
{

    /// <summary>
    /// All the states of the pause menu
    /// </summary>
    private enum PAUSE_STATES
    {
        CONTINUE = 0,
        RESTART,
        EXIT,
        CONTROLLER
    }

    /// <summary>
    /// The selectors of the menu
    /// </summary>
    [SerializeField]
    private GameObject[] selectors;


    /// <summary>
    /// The continue button
    /// </summary>
    [SerializeField]
    private GameObject continueButton;

    /// <summary>
    /// The restart button
    /// </summary>
    [SerializeField]
    private GameObject restartButton;

    /// <summary>
    /// THe exit button
    /// </summary>
    [SerializeField]
    private GameObject exitButton;

    /// <summary>
    /// The controllers button
    /// </summary>
    [SerializeField]
    private GameObject controllersButtons;

    /// <summary>
    /// The container of the pause menu
    /// </summary>
    [SerializeField]
    private GameObject container;

    /// <summary>
    /// Array with the order of the button in the menu
    /// For example: left context menus have the a diferent order that normal
    /// </summary>
    [SerializeField]
    private PAUSE_STATES[] statesOrder;

    /// <summary>
    /// Menu current state [continue,restart, exit or controller]
    /// </summary>
    private PAUSE_STATES state;


    // Use this for initialization
    void Start()
    {
        // The initial selection comes from the serialized order, but OnEnableMenu resets it to
        // CONTINUE each time the menu opens.
        state = statesOrder[0];
        container.SetActive(false);

        // The order is cut down to three entries so the controller option can never be reached by
        // moving up or down; this assumes selectors has four entries, one per button.
        PAUSE_STATES[] newOrder = new PAUSE_STATES[3];
        controllersButtons.SetActive(false);
        // Copies selectors.Length - 1 entries, so statesOrder needs at least that many and
        // selectors no more than four, or the copy goes out of range.
        for (int i = 0; i < selectors.Length - 1; i++)
        {
            newOrder[i] = statesOrder[i];
        }
        statesOrder = newOrder;

        // Both events go to the same handler, which tells them apart by type.
        EventManager.Instance.AddEventListener(Globals.ENABLE_PAUSE_MENU, OnEvent);
        EventManager.Instance.AddEventListener(Globals.DISABLE_PAUSE_MENU, OnEvent);
      
    }

    /// <summary>
    /// Method to process the event received
    /// </summary>
    /// <param name="_evt"></param>
    private void OnEvent(EventType _evt)
    {
        if (_evt.type.Equals(Globals.ENABLE_PAUSE_MENU))
        {
            OnEnableMenu();
        }
        else if (_evt.type.Equals(Globals.DISABLE_PAUSE_MENU))
        {
            OnDisableMenu(true);
        }
    }

    /// <summary>
    /// Method to disable pause menu
    /// </summary>
    /// <param name="isRaisingEvent">Flag to know if raising event</param>
    private void OnDisableMenu(bool isRaisingEvent)
    {
        //Unregister control events
        DDInputManager.Instance.CleanUpInput();

        // Time runs again at once, while the shrink tween still plays; pausing elsewhere sets the
        // time scale to zero.
        Time.timeScale = 1;

        // Resuming raises PAUSE_ENDED after the tween, while restarting shows the menu closing
        // without telling listeners the pause is over.
        if (isRaisingEvent)
        {
            LeanTween.scale(container, Vector3.zero, 0.25f).setOnComplete(OnDisableMenuEnded);
        }
        else
        {
            LeanTween.scale(container, Vector3.zero, 0.25f).setOnComplete(OnDisableMenuEndedNoEvent);
        }
    }


    /// <summary>
    /// Method to enable the menu
    /// </summary>
    private void OnEnableMenu()
    {
        // Opening always selects CONTINUE and shows only the first selector, whatever the
        // serialized order says.
        DDSoundManager.Instance.SetGamePauseMode();
        container.SetActive(true);
        state = PAUSE_STATES.CONTINUE;
        

        // Clears the gameplay bindings so only the menu controls below respond while paused.
        DDInputManager.Instance.CleanUpInput();
        //Action
             DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAction, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP, null);
            // Either player can navigate, confirm or press pause again to resume; confirm and
            // resume fire on key up, movement on key down.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnResumeButtonPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP, null);

        //Movemenent
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnMoveDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnMoveUp, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnMoveDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnMoveUp, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);

        //Action
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAction, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnResumeButtonPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP, null);
        //Movemenent
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnMoveDown, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnMoveUp, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnMoveDown, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnMoveUp, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);

        // Restores full size, since closing the menu tweens the container down to zero scale.
        container.transform.localScale = Vector3.one;
     
        for (int i = 0; i < selectors.Length; i++)
        {
            selectors[i].SetActive(i == 0 ? true : false);
        }
    }

    /// <summary>
    /// Method when we press up key
    /// </summary>
    private void OnMoveUp()
    {
        int index = 0;
        // Finds the current entry; if the state is not in the order, index stays zero and the
        // selection jumps to the top.
        for (int i = 0; i < statesOrder.Length; i++)
        {
            if (state == statesOrder[i])
            {
                index = i;
            }
        }

        // Stops at the top entry instead of wrapping around.
        if (index > 0) index--;

        state = statesOrder[index];

        SetCurrentSelector(index);
    }

    /// <summary>
    /// Method to set the current selector
    /// </summary>
    /// <param name="position">Position of the selector</param>
    private void SetCurrentSelector(int position)
    {
        for (int i = 0; i < selectors.Length; i++)
        {
            selectors[i].SetActive(i == position ? true : false);
        }
    }

    /// <summary>
    /// Method when we press down key
    /// </summary>
    private void OnMoveDown()
    {
        int index = 0;
        for (int i = 0; i < statesOrder.Length; i++)
        {
            if (state == statesOrder[i])
            {
                index = i;
            }
        }

        // Stops at the last entry instead of wrapping around.
        if (index < statesOrder.Length - 1) index++;

        state = statesOrder[index];

        SetCurrentSelector(index);
    }

    /// <summary>
    /// Method to process the on action [enter]
    /// </summary>
    public void OnAction()
    {
        switch (state)
        {
            case PAUSE_STATES.CONTINUE:
                OnResumeButtonPressed();
                break;
            case PAUSE_STATES.RESTART:
                OnRestartButtonPressed();
                break;
            case PAUSE_STATES.EXIT:
                OnExitButtonPressed();
                break;
            // The controller entry does nothing, and it cannot be selected after Start trims the
            // order.
            case PAUSE_STATES.CONTROLLER:
                break;
        }
    }

    /// <summary>
    ///  Method to call when the pause menu animation is ended
    /// </summary>
    private void OnDisableMenuEnded()
    {
        OnDisableMenuEndedNoEvent();
        EventManager.Instance.RaiseEvent(new EventType(Globals.PAUSE_ENDED, string.Empty));
    }

    /// <summary>
    /// Method to call when the pause menu animation is ended [no event raise]
    /// </summary>
    private void OnDisableMenuEndedNoEvent()
    {
        container.SetActive(false);
        DDSoundManager.Instance.SetGameMode();
        // Clears the pause flag only after the close tween ends, so the game stays flagged as
        // paused while the menu shrinks.
        GameCore.Instance.IsGamePaused = false;
    }

    /// <summary>
    /// Method when back from control menu
    /// </summary>
    private void OnBackFromControlSel()
    {
    }

    /// <summary>
    /// Method to process the on resume  button press
    /// </summary>
    public void OnResumeButtonPressed()
    {
        OnDisableMenu(true);
    }

    
    /// <summary>
    /// Method to process the exit button pressed
    /// </summary>
    public void OnExitButtonPressed()
    {
        // Time scale is restored before the guard, so even a call ignored while unpaused leaves
        // the game running at normal speed.
        Time.timeScale = 1;
        // Exit only acts while paused, which keeps a second press during the closing blinds from
        // running it twice.
        if (!GameCore.Instance.IsGamePaused)
        {
            return;
        }
        DDInputManager.Instance.CleanUpInput();
        GameCore.Instance.IsGamePaused = false;

      

        EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_EXIT, string.Empty));

        GameCore.Instance.OnResetPools();

        EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS,Globals.FLOW_LEVEL_ENDED));
        EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
        GameCore.Instance.Reset();

        GameCore.Instance.player1.IsGoodModeEnabled = true;
        GameCore.Instance.player2.IsGoodModeEnabled = true;

        // Adds the time since the last checkpoint to the stored play time, then moves the
        // checkpoint so that span is not counted again.
        PlayerSettings.Instance.SetPlayedTime(Time.realtimeSinceStartup - GameCore.Instance.playedTime);
        GameCore.Instance.playedTime = Time.realtimeSinceStartup;

        DDSoundManager.Instance.FadeOutLevelSong();
    }

    /// <summary>
    /// Method to process the restart pressed
    /// </summary>
    public void OnRestartButtonPressed()
    {
        DDSoundManager.Instance.SetGameMode();
        DDInputManager.Instance.CleanUpInput();
       
        Time.timeScale = 1;
        GameCore.Instance.player1.IsGoodModeEnabled = true;
        GameCore.Instance.player2.IsGoodModeEnabled = true;
        // Only player 1 is put into respawning here.
        GameCore.Instance.player1.PlayingState = PlayerData.PLAYING_STATES.RESPAWNING;
        EventManager.Instance.RaiseEvent(new EventType(Globals.STOP_SCROLL, string.Empty));
        EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, Globals.PLAYER_RESTART_LEVEL));
        // Closes the menu without raising PAUSE_ENDED, because the blinds event drives the restart
        // flow.
        OnDisableMenu(false);

    }
}
