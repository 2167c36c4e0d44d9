/*
 * Drives a BossController from animatable fields. Each frame it writes armor distances as fixed
 * baselines plus animated deltas, copies four per-slot armor offsets, and places the laser end
 * point and collision plane. Only while playing, it also switches effect objects and flips armor
 * pieces. Because of ExecuteInEditMode, Update also runs in the editor, so distance and offset
 * edits show without entering play mode, while the toggles wait for play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BF_Anim_LBossController : MonoBehaviour
{
    public BossController LeftBossController;

    public float sidesDistance;

    public float bossEXTArmorDistance;

    public float bossLONEArmorDistance;

    public float bossLTWOArmorDistance;

    public bool chargeEffectToggle;

    public GameObject ChargeEffect;

    public bool chargedLaserToggle;

    public GameObject ChargedLaser;

    public bool chargedLaserEndToggle;

    public GameObject ChargedLaserEnd;

    public Transform laserBeamCollisionPlane;

    public float chargedLaserLength;

    public bool[] destroyArmorEXT = new bool[4];

    public bool[] destroyArmorL1 = new bool[4];

    public bool[] destroyArmorL2 = new bool[4];

    public Vector3[] ArmorEXTOffset = new Vector3[4];

    public Vector3[] ArmorLONEOffset = new Vector3[4];

    public Vector3[] ArmorLTWOOffset = new Vector3[4];

    /// <summary>
    /// These are the baselines the animated distances are added to; with every delta at 0 the boss
    /// keeps these values.
    /// </summary>
    private float startSidesDistance = 6.8f;

    private float startBossEXTArmorDistance = 0.96f;

    private float startBossLONEArmorDistance = 8.26f;

    private float startBossLTWOArmorDistance = -0.86f;

    /// <summary>
    /// Each distance is baseline plus delta; for example, sidesDistance 1.2 gives sidesDistanceSet
    /// 6.8 + 1.2 = 8.0. Offsets are copied first, then distances, before ToggleObjects runs in the
    /// same frame.
    /// </summary>
    private void MoveArmor()
    {
        OffsetObjects();
        LeftBossController.sidesDistanceSet = startSidesDistance + sidesDistance;
        LeftBossController.externalArmorDistance = startBossEXTArmorDistance + bossEXTArmorDistance;
        LeftBossController.armorDistanceLayer1 = startBossLONEArmorDistance + bossLONEArmorDistance;
        LeftBossController.armorDistanceLayer2 = startBossLTWOArmorDistance + bossLTWOArmorDistance;
    }

    private void OffsetObjects()
    {
        if (ChargedLaserEnd != null)
        {
            // Places the laser end chargedLaserLength units along -Z from the boss, so a boss at z
            // 100 with length 40 puts it at z 60.
            ChargedLaserEnd.transform.position = LeftBossController.gameObject.transform.position + Vector3.back * chargedLaserLength;
        }
        // The collision plane shares that point, and it is moved only when ChargedLaserEnd is also
        // assigned.
        if (laserBeamCollisionPlane != null && ChargedLaserEnd != null)
        {
            laserBeamCollisionPlane.transform.position = LeftBossController.gameObject.transform.position + Vector3.back * chargedLaserLength;
        }
        // Copies four slots into the boss's offset arrays, which must each hold at least four
        // elements.
        for (int i = 0; i < 4; i++)
        {
            LeftBossController.externalArmorOffset[i] = ArmorEXTOffset[i];
            LeftBossController.armorLayer1Offset[i] = ArmorLONEOffset[i];
            LeftBossController.armorLayer2Offset[i] = ArmorLTWOOffset[i];
        }
    }

    private void ToggleObjects()
    {
        if (Application.isPlaying)
        {
            // Compares against activeInHierarchy, which also reflects parent objects, so SetActive
            // runs only when the wanted state differs from what is shown.
            if (chargeEffectToggle != ChargeEffect.activeInHierarchy)
            {
                ChargeEffect.SetActive(chargeEffectToggle);
            }
            if (chargedLaserToggle != ChargedLaser.activeInHierarchy)
            {
                ChargedLaser.SetActive(chargedLaserToggle);
            }
            if (ChargedLaserEnd != null && chargedLaserEndToggle != ChargedLaserEnd.activeInHierarchy)
            {
                ChargedLaserEnd.SetActive(chargedLaserEndToggle);
            }
            for (int i = 0; i < 4; i++)
            {
                // Each destroy flag is a pulse: a true entry flips that armor piece's active state
                // once, and the flags are cleared below so the next frame does not flip it back
                // unless the flag is set again.
                if (destroyArmorEXT[i])
                {
                    LeftBossController.externalArmor[i].SetActive(!LeftBossController.externalArmor[i].activeInHierarchy);
                }
                if (destroyArmorL1[i])
                {
                    LeftBossController.armorLayer1[i].SetActive(!LeftBossController.armorLayer1[i].activeInHierarchy);
                }
                if (destroyArmorL2[i])
                {
                    LeftBossController.armorLayer2[i].SetActive(!LeftBossController.armorLayer2[i].activeInHierarchy);
                }
                destroyArmorEXT[i] = false;
                destroyArmorL1[i] = false;
                destroyArmorL2[i] = false;
            }
        }
    }

    /// <summary>
    /// Copies the boss's current distances into the baselines.
    /// </summary>
    private void InitBoss()
    {
        startBossEXTArmorDistance = LeftBossController.externalArmorDistance;
        startBossLONEArmorDistance = LeftBossController.armorDistanceLayer1;
        startBossLTWOArmorDistance = LeftBossController.armorDistanceLayer2;
    }

    private void Update()
    {
        // Nothing is driven until a boss controller is assigned.
        if (LeftBossController == null)
        {
            return;
        }
        MoveArmor();
        ToggleObjects();
    }
}
