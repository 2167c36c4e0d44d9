/*
 * Places a player's transform on screen and moves it on each input call, clamped to a square
 * region, while starting and stopping engine effects that match the ship's facing. Spawn and
 * respawn points are computed in screen pixels from the player's side and the mirror-level flag,
 * then converted to world space through that side's camera. Directional handlers shift the local
 * position by MoveSpeed times the frame time. They read PlayerData.reverseState, which the reverse
 * action updates, to choose which engine to fire, and the R-suffixed handlers stop engines on
 * release.
 */
using System;
using DimensionDrive.Cameras;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Usage: General use controler of player
/// </summary>
internal class PlayerMove
{
    PlayerData playerData;
    
    LevelData myLevelData;

    EnginesControler engineController;
    EnginesLateralControler engineLatController;

    float screenMargin;
    
    Transform myTransform;

    public PlayerMove (PlayerData _playerData, EnginesControler _engineController, EnginesLateralControler _engineLatController, Transform _playerTransform) {
        myLevelData = GameCore.Instance.LeveDataInfo;
        
        myTransform = _playerTransform;

        playerData = _playerData;
        engineController = _engineController;
        engineLatController = _engineLatController;

        // Half-extent of the movement area in world units: the orthographic size reduced by the
        // level's PlayerMargin fraction. With size 100 and margin 0.1 it is 100 - 10 = 90, so
        // positions are clamped to [-90, 90] on both axes.
        screenMargin = CameraManager.Instance.leftCamera.orthographicSize - (CameraManager.Instance.leftCamera.orthographicSize * myLevelData.PlayerMargin);
    }

    public void OnInitPosition() {
        if(playerData.isLeftSide) {
            // The left side normally sits at a quarter of screen width, or at width/1.2 on mirror
            // levels. On 1920x1080 that gives x 480 or 1600, and y 1080/4 = 270 by integer
            // division.
            playerData.PlayerPosScreen = new Vector3 (Screen.width/ (GameCore.Instance.IsMirrorLevel ? 1.2f :4f), Screen.height/4, 0f);
            myTransform.position = CameraManager.Instance.leftCamera.ScreenToWorldPoint (playerData.PlayerPosScreen);
            // Only the converted x is kept; y is zeroed and z fixed at -200.
            myTransform.position = new Vector3 (myTransform.position.x, 0f, -200);
        }
        else {
            playerData.PlayerPosScreen = new Vector3(Screen.width/ (GameCore.Instance.IsMirrorLevel ? 4f :1.2f), Screen.height/4, 0f);
            myTransform.position = CameraManager.Instance.rightCamera.ScreenToWorldPoint (playerData.PlayerPosScreen);
            myTransform.position = new Vector3 (myTransform.position.x, 0f, -200);
            // Mirrors the hint's local x and z for the right-side player.
            playerData.PlayerHint.transform.localPosition = Vector3.Scale(playerData.PlayerHint.transform.localPosition, new Vector3(-1f, 1f, -1f));
        }
    }

    public void RespawnPosition() {
        // In two-player mode the side is fixed by player number: player 1 is left and any other
        // number is right. Otherwise the existing side is kept.
        if(DimensionDrive.Core.Configuration.GameSettings.Instance.isTwoPlayersMode()) {
            if(playerData.playerNum == 1) {
                playerData.isLeftSide = true;
            }
            else {
                playerData.isLeftSide = false;
            }
            OnSetRespawnPosition();
        }   
        else {
            OnSetRespawnPosition();
        }
    }

    void OnSetRespawnPosition () {
        if(playerData.isLeftSide) {
            // Respawn uses width/5 rather than the width/4 of the initial placement, and keeps the
            // current z.
            playerData.PlayerPosScreen = new Vector3 (Screen.width/(GameCore.Instance.IsMirrorLevel ? 1.2f : 5f), Screen.height/4, 0f);
            myTransform.position = CameraManager.Instance.leftCamera.ScreenToWorldPoint (playerData.PlayerPosScreen);
            myTransform.position = new Vector3 (myTransform.position.x, 0f, myTransform.position.z);
            // The hint is moved far to the side, at x 2000 (negative for the right player).
            playerData.PlayerHint.transform.localPosition = new Vector3(2000f, 100f, 0f);
        }
        else {
            playerData.PlayerPosScreen = new Vector3(Screen.width/(GameCore.Instance.IsMirrorLevel ? 5f : 1.2f), Screen.height/4, 0f);
            myTransform.position = CameraManager.Instance.rightCamera.ScreenToWorldPoint (playerData.PlayerPosScreen);
            myTransform.position = new Vector3 (myTransform.position.x, 0f, myTransform.position.z);
            playerData.PlayerHint.transform.localPosition = new Vector3(-2000f, 100f, 0f);
        }
    }

    /// <summary>
    /// Stops the right lateral engine, the one OnPlayerLeft starts when not facing down.
    /// </summary>
    public void OnPlayerLeftR() {
        engineLatController.OnStopEngineR();
    }

    public void OnPlayerLeft(float axisVal = 1f) {
        OnPlayerMove (Vector3.left * axisVal);
        if(playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN)) {
            // When facing down the ship is flipped, so the opposite lateral engine is the one
            // shown for a left move.
            engineLatController.OnStartEngineL();
        }
        else {
            engineLatController.OnStartEngineR();
        }
    }

    public void OnPlayerRightR() {
        engineLatController.OnStopEngineL();
    }

    public void OnPlayerRight(float axisVal = 1f) {
        OnPlayerMove (Vector3.right * axisVal);
        if(playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN)) {
            engineLatController.OnStartEngineR();
        }
        else {
            engineLatController.OnStartEngineL();
        }
    }

    /// <summary>
    /// The main engine fires only when thrust goes the way the ship faces: up while FACING_UP, down
    /// while FACING_DOWN. Neither fires during a flip.
    /// </summary>
    public void OnPlayerUp(float axisVal) {
        OnPlayerMove (Vector3.forward * axisVal);
        if(playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_UP)) {
            engineController.OnStartEngineM();
        }
    }

    public void OnPlayerUpR() {
        engineController.OnStopEngineM();
    }

    public void OnPlayerDownR() {
        engineController.OnStopEngineM();
    }

    public void OnPlayerDown(float axisVal) {
        OnPlayerMove (Vector3.back * axisVal);
        if(playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN)) {
            engineController.OnStartEngineM();
        }
    }

    /// <summary>
    /// The step is per call and scaled by Time.deltaTime, so the speed assumes one call per frame.
    /// With MoveSpeed 300 at about 0.0167 s per frame, a full axis moves about 5 units.
    /// </summary>
    void OnPlayerMove (Vector3 _moveDir) {
        Vector3 playerPosUpdated = new Vector3();
        
        playerPosUpdated.x = myTransform.localPosition.x + _moveDir.x * playerData.MoveSpeed * Time.deltaTime;
        // The input's z (forward/back) drives local y, so vertical screen motion comes from
        // up/down input.
        playerPosUpdated.y = myTransform.localPosition.y + _moveDir.z * playerData.MoveSpeed * Time.deltaTime;
        playerPosUpdated.z = myTransform.localPosition.z;

        playerPosUpdated = CheckPlayerUpdatedPos(playerPosUpdated);

        myTransform.localPosition = playerPosUpdated;
    }

    /// <summary>
    /// Clamps each axis independently to [-screenMargin, screenMargin]; a new x of 120 with margin
    /// 90 becomes 90.
    /// </summary>
    Vector3 CheckPlayerUpdatedPos (Vector3 _newPlayerPos) {
        if(_newPlayerPos.y < screenMargin * -1){
            _newPlayerPos.y = screenMargin * -1;
        } else if(_newPlayerPos.y > screenMargin) {
            _newPlayerPos.y = screenMargin;
        }

        if(_newPlayerPos.x < screenMargin * -1){
            _newPlayerPos.x = screenMargin * -1;
        } else if(_newPlayerPos.x > screenMargin) {
            _newPlayerPos.x = screenMargin;
        }

        return _newPlayerPos;
    }
}
