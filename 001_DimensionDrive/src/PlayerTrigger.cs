using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

/// <summary>
/// The ship's own trigger: running into level geometry (tag "Environment") is reported as an
/// environment hit for the ship's player, as PLAYER_COL_ENV with the player number.
/// </summary>
public class PlayerTrigger : TAGameObject
{
    private PlayerData playerData;

    public void OnInitialize(PlayerData _playerData)
    {
        playerData = _playerData;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Environment"))
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_COL_ENV, playerData.playerNum.ToString()));
        }
    }
}
