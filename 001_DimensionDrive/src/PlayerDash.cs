using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using UnityEngine;

/// <summary>
/// Class that contains all the logic to the player dash behaviour
/// </summary>
public class PlayerDash
{

    private enum DASH_STATE
    {
        READY,
        DASHING
    }
    private const float DASH_TIME = 0.1f;
    private int _ltID;
    private int _playerNum;
    private DASH_STATE state;
    #region Properties

    /// <summary>
    /// Property to set and get the game object of the dash efect
    /// </summary>
    public GameObject DashEffect
    {
        get;
        set;
    }

    /// <summary>
    /// Property to set and get the player data ref
    /// </summary>
    public PlayerData PlayerDataRef
    {
        get;
        set;
    }

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public PlayerDash(int playerNum)
    {
        _playerNum = playerNum;
        state = DASH_STATE.READY;
        _ltID = -1;
    }

    /// <summary>
    /// Method called when dash has ended
    /// </summary>
    public void OnDashEnded()
    {
        // Only positive tween ids are cancelled; -1 marks no running dash tween.
        if(_ltID > 0)
            LeanTween.cancel(_ltID, false);
        _ltID = -1;

        if (_playerNum == 1)
            GameCore.Instance.IsPlayer1Dashing = false;
        else if (_playerNum == 2)
            GameCore.Instance.IsPlayer2Dashing = false;

        DashEffect.SetActive(false);
	}

    /// <summary>
    /// Method to process when player dies
    /// </summary>
    public void OnPlayerDied()
    {
        if (_ltID > 0)
            LeanTween.cancel(_ltID, false);

        if (_playerNum == 1)
            GameCore.Instance.IsPlayer1Dashing = false;
        else if (_playerNum == 2)
            GameCore.Instance.IsPlayer2Dashing = false;

        _ltID = -1;

        DashEffect.SetActive(false);
    }

    /// <summary>
    /// Method when dash Up
    /// </summary>
    public void OnDashReleased()
    {
        // A new dash needs the button to be released first; completing the tween does not return
        // the state to ready.
        state = DASH_STATE.READY;
    }

    /// <summary>
    /// Method when dash down
    /// </summary>
    public void OnDashPressed(int direction)
    {
        if (state == DASH_STATE.READY)
        {
            if (_playerNum == 1)
                GameCore.Instance.IsPlayer1Dashing = true;
            else if (_playerNum == 2)
                GameCore.Instance.IsPlayer2Dashing = true;

            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Dash);
            // Sets the effect's turn around the up axis on each dash, so its facing does not
            // depend on earlier dashes.
            DashEffect.transform.localRotation = Quaternion.AngleAxis(180 * direction * -1, Vector3.up);
            DashEffect.SetActive(true);
            // Moves along local x by the dash distance times the direction, e.g. direction -1 with
            // distance 3 moves 3 units left in 0.1 s.
            Vector3 finalPos = PlayerDataRef.playerTransform.localPosition + new Vector3(PlayerDataRef.PlayerDashDistance * direction, 0, 0);
            // The returned tween id is kept so the dash tween can be cancelled when the dash ends early.
            _ltID = LeanTween.moveLocal(PlayerDataRef.playerTransform.gameObject, finalPos, DASH_TIME).setOnComplete(OnDashEnded).id;
            state = DASH_STATE.DASHING;
        }
    }

}
