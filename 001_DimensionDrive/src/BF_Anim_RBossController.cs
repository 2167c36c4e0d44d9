/*
 * Drives the right-side BossController from animatable fields. Each frame it writes four armor
 * distances as fixed baselines plus animated deltas and copies per-slot armor offsets. Only while
 * playing, it turns pulse flags into one-time active-state flips for the inner lasers, four outer
 * lasers and armor pieces. ExecuteInEditMode lets the distance and offset part preview in the
 * editor, and MoveArmor precedes ToggleObjects within a frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BF_Anim_RBossController : MonoBehaviour
{
    public BossController RightBossController;

    public float bossOUTArmorDistance;

    public float bossEXTArmorDistance;

    public float bossLONEArmorDistance;

    public float bossLTWOArmorDistance;

    /// <summary>
    /// These toggle flags are serialized so animation keys or the inspector can set them.
    /// </summary>
    [SerializeField]
    private bool toggleAllInnerLasers;

    [SerializeField]
    private bool toggleInnerLaser1;

    public GameObject InnerLaser1;

    [SerializeField]
    private bool toggleInnerLaser2;

    public GameObject InnerLaser2;

    [SerializeField]
    private bool toggleAllOuterLasers;

    [SerializeField]
    private bool[] toggleOuterLasers = new bool[4];

    public GameObject[] OuterLasers = new GameObject[4];

    public bool[] destroyArmorEXT = new bool[4];

    public bool[] destroyArmorL1 = new bool[4];

    public bool[] destroyArmorL2 = new bool[4];

    public Vector3[] ArmorEXTOffset = new Vector3[4];

    public Vector3[] ArmorLONEOffset = new Vector3[4];

    public Vector3[] ArmorLTWOOffset = new Vector3[4];

    /// <summary>
    /// These are the baselines for the animated deltas; for example, bossOUTArmorDistance 2 gives
    /// outerArmorDistance -79.58 + 2 = -77.58.
    /// </summary>
    private float startBossOUTArmorDistance = -79.58f;

    private float startBossEXTArmorDistance = 0.96f;

    private float startBossLONEArmorDistance = 8.26f;

    private float startBossLTWOArmorDistance = -0.86f;

    private void MoveArmor()
    {
        OffsetObjects();
        RightBossController.outerArmorDistance = startBossOUTArmorDistance + bossOUTArmorDistance;
        RightBossController.externalArmorDistance = startBossEXTArmorDistance + bossEXTArmorDistance;
        RightBossController.armorDistanceLayer1 = startBossLONEArmorDistance + bossLONEArmorDistance;
        RightBossController.armorDistanceLayer2 = startBossLTWOArmorDistance + bossLTWOArmorDistance;
    }

    private void OffsetObjects()
    {
        // Assumes the boss's three offset arrays each hold at least four elements.
        for (int i = 0; i < 4; i++)
        {
            RightBossController.externalArmorOffset[i] = ArmorEXTOffset[i];
            RightBossController.armorLayer1Offset[i] = ArmorLONEOffset[i];
            RightBossController.armorLayer2Offset[i] = ArmorLTWOOffset[i];
        }
    }

    private void ToggleObjects()
    {
        if (Application.isPlaying)
        {
            // A laser flips when its own flag or the all flag is set; because the test is an OR,
            // setting both together still flips it only once.
            if (toggleInnerLaser1 || toggleAllInnerLasers)
            {
                InnerLaser1.SetActive(!InnerLaser1.activeInHierarchy);
                toggleInnerLaser1 = false;
            }
            if (toggleInnerLaser2 || toggleAllInnerLasers)
            {
                InnerLaser2.SetActive(!InnerLaser2.activeInHierarchy);
                toggleInnerLaser2 = false;
            }
            // The all flag is cleared only after both inner lasers are handled, so it acts on both
            // in the same frame.
            toggleAllInnerLasers = false;
            for (int i = 0; i < 4; i++)
            {
                // The same pulse rule applies to the four outer lasers; OuterLasers needs an
                // assigned entry for any slot that is flipped.
                if (toggleOuterLasers[i] || toggleAllOuterLasers)
                {
                    OuterLasers[i].SetActive(!OuterLasers[i].activeInHierarchy);
                    toggleOuterLasers[i] = false;
                }
            }
            toggleAllOuterLasers = false;
            for (int j = 0; j < 4; j++)
            {
                // A true destroy flag flips that armor piece once, then all twelve flags are
                // reset. An animation that keeps writing true flips the piece again on each frame
                // it does so.
                if (destroyArmorEXT[j])
                {
                    RightBossController.externalArmor[j].SetActive(!RightBossController.externalArmor[j].activeInHierarchy);
                }
                if (destroyArmorL1[j])
                {
                    RightBossController.armorLayer1[j].SetActive(!RightBossController.armorLayer1[j].activeInHierarchy);
                }
                if (destroyArmorL2[j])
                {
                    RightBossController.armorLayer2[j].SetActive(!RightBossController.armorLayer2[j].activeInHierarchy);
                }
                destroyArmorEXT[j] = false;
                destroyArmorL1[j] = false;
                destroyArmorL2[j] = false;
            }
        }
    }

    /// <summary>
    /// Copies the boss's current distances into the baselines.
    /// </summary>
    private void InitBoss()
    {
        startBossOUTArmorDistance = RightBossController.outerArmorDistance;
        startBossEXTArmorDistance = RightBossController.externalArmorDistance;
        startBossLONEArmorDistance = RightBossController.armorDistanceLayer1;
        startBossLTWOArmorDistance = RightBossController.armorDistanceLayer2;
    }

    private void Update()
    {
        // Nothing is driven until a boss controller is assigned.
        if (RightBossController == null)
        {
            return;
        }
        MoveArmor();
        ToggleObjects();
    }
}
