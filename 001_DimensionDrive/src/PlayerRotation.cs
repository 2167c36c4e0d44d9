/*
 * Tilts the ship mesh while it moves, rolling about Z for sideways input and pitching about X for
 * vertical input with LeanTween, then eases it back to level. Horizontal and vertical tweens are
 * tracked by separate ids, with -1 meaning none. Completion callbacks clear those ids and, when
 * PlayerData shows no movement on that axis, start a 0.2 s return to zero. Every tilt is skipped
 * while reverseState is REVERSING_DOWN or REVERSING_UP, and the tilt sign flips when FACING_DOWN.
 */
using UnityEngine;

public class PlayerRotation 
{
    PlayerData playerData;
    /// <summary>
    /// Ids of the running vertical (X) and horizontal (Z) tweens; -1 when none is tracked.
    /// </summary>
    int _ltVID, _ltHID;

    public PlayerRotation (PlayerData _playerData) {
        playerData = _playerData;
        _ltVID = -1;
        _ltHID = -1;
    }

    /// <summary>
    /// Resets the mesh and ids without cancelling tweens; OnStopRotations does the cancelling.
    /// </summary>
    public void OnResetRotation() {
        playerData.PlayerShipMesh.rotation = Quaternion.identity;
        _ltVID = -1;
        _ltHID = -1;
    }

    public void OnStopRotations() {
        if(_ltHID > 0) {
            LeanTween.cancel(_ltHID);
        }
        if(_ltVID > 0) {
            LeanTween.cancel(_ltVID);
        }
        _ltVID = -1;
        _ltHID = -1;
    }

    public void OnMoveLeft() {
        // Repeated calls while the state is already MOVING_LEFT do nothing, so a held key does not
        // restart the bank.
        if(playerData.currentState == PlayerData.PLAYER_STATES.MOVING_LEFT ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP)  {
            return;
        }

        // m is -1 when FACING_DOWN, so a left bank then targets -30 degrees instead of 30.
        int m = playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN) ? -1: 1;
        
        // Cancels the previous roll so only one roll tween drives the mesh at a time.
        if(_ltHID > 0) {
            LeanTween.cancel(_ltHID);
        }
        _ltHID = LeanTween.rotateZ (playerData.PlayerShipMesh.gameObject, 30 * m, 0.1f).setOnComplete(OnEndBanking).id;
    }

    public void OnMoveRight() {
        if(playerData.currentState == PlayerData.PLAYER_STATES.MOVING_RIGHT ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP)  {
            return;
        }

        int m = playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN) ? -1: 1;

        if(_ltHID > 0) {
            LeanTween.cancel(_ltHID);
        }
        _ltHID = LeanTween.rotateZ (playerData.PlayerShipMesh.gameObject, -30 * m, 0.1f).setOnComplete(OnEndBanking).id;
    }

    public void OnMoveUp() {
        if(playerData.currentVState == PlayerData.PLAYER_VERTICAL.MOVING_UP ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP)  {
            return;
        }
        
        int m = playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN) ? -1: 1;

        if(_ltVID > 0) {
            LeanTween.cancel(_ltVID);
        }
        // Pitch targets 25 degrees (-25 when facing down) over 0.1 s.
        _ltVID = LeanTween.rotateX(playerData.PlayerShipMesh.gameObject, 25 * m, 0.1f).setOnComplete(OnEndBankingForward).id;
    }

    public void OnMoveDown() {
        if(playerData.currentVState == PlayerData.PLAYER_VERTICAL.MOVING_DOWN ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP)  {
            return;
        }

        int m = playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN) ? -1: 1;

        if(_ltVID > 0) {
            LeanTween.cancel(_ltVID);
        }
        _ltVID = LeanTween.rotateX (playerData.PlayerShipMesh.gameObject, -25 * m, 0.1f).setOnComplete(OnEndBankingForward).id;
    }

    /// <summary>
    /// Skipped when no horizontal movement state is set or a horizontal tween is tracked; in the
    /// latter case OnEndBanking handles leveling.
    /// </summary>
    public void OnBackToOrigin() {
        if(playerData.currentState == PlayerData.PLAYER_STATES.NONE || _ltHID > 0) {
            return;
        }

        _ltHID = LeanTween.rotateZ (playerData.PlayerShipMesh.gameObject, 0f, 0.2f).setOnComplete(OnResetHorizontal).id;
    }

    public void OnBackToOriginForward() {
        if(playerData.currentVState == PlayerData.PLAYER_VERTICAL.NONE || _ltVID > 0) {
            return;
        }

        _ltVID = LeanTween.rotateX (playerData.PlayerShipMesh.gameObject, 0f, 0.2f).setOnComplete(OnResetVertical).id;
    }

    void OnEndBankingForward() {
        _ltVID = -1;
        // The ship stays pitched while vertical movement continues or a flip is running. Only when
        // the vertical state is NONE does it pitch back to 0.
        if(playerData.currentVState != PlayerData.PLAYER_VERTICAL.NONE ||
             playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
             playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP) {
            return;
        }
        _ltVID = LeanTween.rotateX (playerData.PlayerShipMesh.gameObject, 0f, 0.2f).setOnComplete(OnResetVertical).id;
    }

    void OnEndBanking() {
        _ltHID = -1;
        if(playerData.currentState != PlayerData.PLAYER_STATES.NONE ||
            playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_DOWN ||
             playerData.reverseState == PlayerData.REVERSE_STEPS.REVERSING_UP) {
            return;
        }

        // Returns the roll to 0 over 0.2 s, twice the bank time; OnResetHorizontal then frees the
        // id.
        _ltHID = LeanTween.rotateZ (playerData.PlayerShipMesh.gameObject, 0f, 0.2f).setOnComplete(OnResetHorizontal).id;
    }

    void OnResetVertical() {
        _ltVID = -1;
    }

     void OnResetHorizontal() {
        _ltHID = -1;
    }
}
