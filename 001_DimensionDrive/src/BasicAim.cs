/*
 * Turns an enemy about its vertical axis so it faces a player on the same side as the enemy. In
 * two-player coop it considers both players: it picks the nearer one when both share its side and
 * leaves the rotation unchanged when neither does. Every other game mode considers only player 1.
 * Move derives from this class, so every movement strategy inherits the method.
 */
using UnityEngine;
using DimensionDrive.Core.Configuration;

public class BasicAim
{

    public void LookAtPlayer(GameObject _enemy, bool _isLeft)
    {
        PlayerData player1Data = GameCore.Instance.player1;
        PlayerData player2Data = GameCore.Instance.player2;

        if (GameSettings.Instance.GameMode == GameSettings.GAME_MODES.TWO_PLAYER_COOP)
        {   // 2 players game mode
            // The side test holds exactly when isLeftSide equals _isLeft: an enemy with _isLeft
            // true matches a player with isLeftSide true, and false matches false.
            if ((player1Data.isLeftSide && _isLeft) || (!player1Data.isLeftSide && !_isLeft))
            {   // Player 1 is on my side
                if ((player2Data.isLeftSide && _isLeft) || (!player2Data.isLeftSide && !_isLeft))
                {   // Player 2 is on my side, and player 1
                    float distPlayer1 = Vector3.Distance(player1Data.playerTransform.position, _enemy.transform.position);
                    float distPlayer2 = Vector3.Distance(player2Data.playerTransform.position, _enemy.transform.position);

                    Vector3 playerPos;

                    // Ties go to player 1. With distances 4 and 4 the else branch runs, and with 6
                    // and 3 player 2 is targeted.
                    if (distPlayer1 > distPlayer2)
                    {
                        playerPos = player2Data.playerTransform.position;
                    }
                    else
                    {
                        playerPos = player1Data.playerTransform.position;
                    }
                    // The target keeps the enemy's own height, so LookAt only yaws. An enemy at y
                    // 2 and a player at (4, 0, 8) give the target (4, 2, 8), with no pitch.
                    Vector3 targetPostition = new Vector3(playerPos.x, _enemy.transform.position.y, playerPos.z);
                    _enemy.transform.LookAt(targetPostition);
                    // LookAt aims local +Z at the player, and the half turn about the up axis then
                    // leaves local -Z facing the player.
                    _enemy.transform.Rotate(Vector3.up, 180f);
                }
                else
                {   // Only player 1 is on my side
                    Vector3 _playerPos = GameCore.Instance.player1.playerTransform.position;
                    Vector3 _targetPostition = new Vector3(_playerPos.x, _enemy.transform.position.y, _playerPos.z);
                    _enemy.transform.LookAt(_targetPostition);
                    _enemy.transform.Rotate(Vector3.up, 180f);
                }
            }
            else if ((player2Data.isLeftSide && _isLeft) || (!player2Data.isLeftSide && !_isLeft))
            {   // Player 2 is on my side
                Vector3 _playerPos = GameCore.Instance.player2.playerTransform.position;
                Vector3 _targetPostition = new Vector3(_playerPos.x, _enemy.transform.position.y, _playerPos.z);
                _enemy.transform.LookAt(_targetPostition);
                _enemy.transform.Rotate(Vector3.up, 180f);
            }
        }
        else
        {   // Single player game mode
            if ((player1Data.isLeftSide && _isLeft) || (!player1Data.isLeftSide && !_isLeft))
            {   // Player 1 is on my side
                Vector3 _playerPos = GameCore.Instance.player1.playerTransform.position;
                Vector3 _targetPostition = new Vector3(_playerPos.x, _enemy.transform.position.y, _playerPos.z);
                _enemy.transform.LookAt(_targetPostition);
                _enemy.transform.Rotate(Vector3.up, 180f);
            }
        }
    }
}
