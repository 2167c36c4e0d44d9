/*
 * Shows a modal yes/no prompt. Initialize slows time almost to a stop, sets the localized message,
 * binds Enter, left and right for both players' controllers, and preselects Yes. Left selects No
 * and right selects Yes, tracking the choice in state. Enter restores normal time, clears input,
 * runs the matching callback and hides the dialog. Both callbacks must be non-null, since the
 * chosen one is invoked without a check.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.TextUtils;
using UnityEngine.EventSystems;
using DimensionDrive.Core.Language;
using DimensionDrive.Input;

public class YesNoDialogControl : TAGameObject
{
    enum DIALOG_STATES
    {
        YES,
        NO
    }

    /// <summary>
    /// Action called when the player select No as option.
    /// </summary>
    private Action OnNoButtonDLG;

    /// <summary>
    /// Actions called when the player select yes as option.
    /// </summary>
    private Action OnYesButtonDLG;

    [SerializeField]
    private GameObject YesButton = null;
    [SerializeField]
    private GameObject NoButton = null;
    [SerializeField]
    private TextLocalizer textLocalizer = null;

    private DIALOG_STATES state;


    public void Initialize(Action _onNoButton, Action _onYesButton, string msgTDD)
    {
        // A near-zero timeScale nearly stops scaled time while the prompt is open. OnAcceptButton
        // sets it back to 1.
        Time.timeScale = 0.0001f;
        textLocalizer.Text = msgTDD;

        gameObject.SetActive(true);

        OnNoButtonDLG = _onNoButton;
        OnYesButtonDLG = _onYesButton;

        // CleanUpInput runs before the six dialog bindings are added and again on accept.
        DDInputManager.Instance.CleanUpInput();

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.ENTER,
            OnAcceptButton,
            IOController.Instance.Player1ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.LEFT_P,
            OnArrowLeft,
            IOController.Instance.Player1ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.RIGHT_P,
            OnArrowRight,
            IOController.Instance.Player1ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.ENTER,
            OnAcceptButton,
            IOController.Instance.Player2ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.LEFT_P,
            OnArrowLeft,
            IOController.Instance.Player2ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        DDInputManager.Instance.AddControl(
            INPUT_ACTIONS.RIGHT_P,
            OnArrowRight,
            IOController.Instance.Player2ControlID,
            INPUT_TYPES.ON_KEY_DOWN
        );

        // Selection ends on YesButton, which matches the YES state set next.
        EventSystem.current.SetSelectedGameObject(NoButton);
        EventSystem.current.SetSelectedGameObject(YesButton);

        state = DIALOG_STATES.YES;


    }

    /// <summary>
    /// Presses are not toggles: right always means Yes and left always means No, so repeating a
    /// press changes nothing.
    /// </summary>
    private void OnArrowRight()
    {


        EventSystem.current.SetSelectedGameObject(YesButton);
        state = DIALOG_STATES.YES;
    }

    private void OnArrowLeft()
    {
        EventSystem.current.SetSelectedGameObject(NoButton);
        state = DIALOG_STATES.NO;
    }

    /// <summary>
    /// Function called when the user press "Enter", resolve and cleanup the dialog.
    /// </summary>
    private void OnAcceptButton()
    {
        // Time and input are restored before the callback runs, so any timeScale or bindings the
        // callback sets are kept. The dialog is hidden last.
        Time.timeScale = 1f;
        DDInputManager.Instance.CleanUpInput();
        switch(state)
        {
            case DIALOG_STATES.YES:
                OnYesButtonDLG();
                break;

            case DIALOG_STATES.NO:
                OnNoButtonDLG();
                break;
        }
        gameObject.SetActive(false);
    }
}
