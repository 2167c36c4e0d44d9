/*
 * Places the player ship, its hint object and the two bosses from two animatable positions each
 * frame, in edit mode as well as play mode, keeping a 2000-unit X separation between each paired
 * object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BF_Anim_MoveController : MonoBehaviour
{
    public GameObject PlayerShip;

    public GameObject ShipHint;

    public GameObject BossL;

    public GameObject BossR;

    public Vector3 playerPos;

    public Vector3 bossPos;

    public bool isJumped;

    private Vector3 startPlayerPos = new Vector3(0f, 0f, 0f);

    private Vector3 startShipHintPos = new Vector3(0f, 0f, 0f);

    private Vector3 startBossLPos = new Vector3(0f, 0f, 0f);

    private Vector3 startBossRPos = new Vector3(0f, 0f, 0f);

    private void Move()
    {
        // isJumped swaps which of ship and hint sits at playerPos: with playerPos (0,0,10) and
        // isJumped true, the ship goes to (2000,0,10) and the hint to (0,0,10).
        if (!isJumped)
        {
            PlayerShip.transform.position = playerPos;
            ShipHint.transform.position = playerPos + Vector3.right * 2000f;
        }
        else
        {
            PlayerShip.transform.position = playerPos + Vector3.right * 2000f;
            ShipHint.transform.position = playerPos;
        }
        BossL.transform.position = bossPos;
        BossR.transform.position = bossPos + Vector3.right * 2000f;
    }

    private void Update()
    {
        if (PlayerShip == null || ShipHint == null || BossL == null || BossR == null)
        {
            return;
        }
        Move();
    }
}
