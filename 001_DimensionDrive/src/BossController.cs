/*
 * Places the parts of a multi-piece boss around its own transform every frame, in the editor as
 * well as in play. Update copies the inspector distances into property setters, and these move the
 * three ring armor layers only when a value changes. The sidesDistance setter also moves the two
 * sides, the turrets and all ring armor. Turrets, outer armor and both laser sets are then
 * recomputed on every frame. Outer armor has to be placed before the outer lasers, because the
 * laser impacts are measured from the first armor piece's current position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BossController : MonoBehaviour
{

	[SerializeField] private GameObject leftSide;
	[SerializeField] private GameObject rightSide;
	public float outerArmorDistance;
	[SerializeField] private float turretDistance;
	private float _externalArmorDistance;
	private float _armorDistanceLayer1;
	private float _armorDistanceLayer2;
	private float _sidesDistance;

	public float sidesDistanceSet = 1;

	/// <summary>
	/// dirToSide[0] points +x and dirToSide[1] points -x. Subtracting them times sidesDistance
	/// moves leftSide toward -x and rightSide toward +x. Every side-attached piece reuses the same
	/// pair, so it moves with its side.
	/// </summary>
	private Vector3[] dirToSide = new Vector3[2] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };

	/// <summary>
	/// offsetFix scales how far ring armor follows the sides, and offsetFixAdd pulls it back by a
	/// constant amount. With sidesDistance 10 and offsetFix 1, a piece shifts 10 - 6.51 = 3.49
	/// units outward.
	/// </summary>
	public float offsetFix = 1;
	private float offsetFixAdd = -6.51f;

	[SerializeField] GameObject[] innerToOuterLasers = new GameObject[2];
	[SerializeField] GameObject[] innerToOuterLaserImpacts = new GameObject[4];
	public float innerLaserImpactOffset = 0.5f;
	Vector3 originalInnerLaserScale = new Vector3(110, -3, 8);

	public float outerLaserArmorOffset = 0.9f;
	[SerializeField] GameObject[] outerLasers = new GameObject[4];
	public float outerLaserImpactArmorOffset = 3;
	[SerializeField] GameObject[] outerLaserImpacts = new GameObject[8];
	private float outerLaserOffset = 0.9f;
	private float outerLaserImpactOffset = 0.9f;
	public float angle = 45;
	public float scalingParameter = 0.5f;
	public Vector3 originalScale = new Vector3(77.9f, -6.72f, 8.21f);

	[SerializeField] GameObject[] outerArmor = new GameObject[4];

	public GameObject[] turrets = new GameObject[4];
	[SerializeField] Vector3 turretDir = new Vector3(0, 0, 0);
	private float turretDepth = 5;


	public GameObject[] externalArmor = new GameObject[4];
	public Vector3[] externalArmorOffset = new Vector3[4];
	/// <summary>
	/// These diagonals are not normalized, so a piece moves the distance along both x and z, which
	/// is about 1.41 times the distance. A distance of 2 gives an offset of length 2.83.
	/// </summary>
	private Vector3[] dirToEXTArmor = new Vector3[4] { new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, -1), new Vector3(-1, 0, 1) };
	[SerializeField] private float externalArmorDist = 1;
	public GameObject[] armorLayer1 = new GameObject[4];
	public Vector3[] armorLayer1Offset = new Vector3[4];
	private Vector3[] dirToLONEArmor = new Vector3[4] { new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, -1), new Vector3(-1, 0, 1) };
	[SerializeField] private float armorDistLayer1 = 1;
	public GameObject[] armorLayer2 = new GameObject[4];
	public Vector3[] armorLayer2Offset = new Vector3[4];
	private Vector3[] dirToLTWOArmor = new Vector3[4] { new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, -1), new Vector3(-1, 0, 1) };
	[SerializeField] private float armorDistLayer2 = 1;




	private void MoveInnerLasers()
	{
		MoveInOutLasers();
		MoveInOutLaserImpacts();
	}
	private void MoveInOutLasers() //Moving lasers from inner armor to outer armor (animation)
	{
		Vector3 newScale = originalInnerLaserScale;
		float scaledOuterArmorDistance = outerArmorDistance + 50;
		// With outerArmorDistance 10 the x scale is 10 - 60 = -50. The y and z values come from
		// the template scale.
		newScale.x = Mathf.Abs(outerArmorDistance) - scaledOuterArmorDistance;

		if (newScale.x == 0)
		{
			return;
		}
		if (innerToOuterLasers[0])
		{
			innerToOuterLasers[0].transform.localScale = newScale;
		}
		if (innerToOuterLasers[1])
		{
			innerToOuterLasers[1].transform.localScale = newScale;
		}
	}
	private void MoveInOutLaserImpacts()
	{
		Vector3 boss = transform.position;
		// The first three impacts sit innerLaserImpactOffset past the armor distance along
		// normalized diagonals. With distance 10 and offset 0.5, they land 10.5 units from the
		// boss.
		Vector3 ilI1 = boss + new Vector3(-1, 0, -1).normalized * (outerArmorDistance + innerLaserImpactOffset);
		Vector3 ilI2 = boss + new Vector3(1, 0, 1).normalized * (outerArmorDistance + innerLaserImpactOffset);
		Vector3 ilI3 = boss + new Vector3(1, 0, -1).normalized * (outerArmorDistance + innerLaserImpactOffset);
		Vector3 ilI4 = boss + new Vector3(-1, 0, 1).normalized * (outerArmorDistance * innerLaserImpactOffset) * (0.0270f);

		if (innerToOuterLaserImpacts[0])
		{
			innerToOuterLaserImpacts[0].transform.position = ilI1;
		}
		if (innerToOuterLaserImpacts[1])
		{
			innerToOuterLaserImpacts[1].transform.position = ilI2;
		}
		if (innerToOuterLaserImpacts[2])
		{
			innerToOuterLaserImpacts[2].transform.position = ilI3;
		}
		if (innerToOuterLaserImpacts[3])
		{
			innerToOuterLaserImpacts[3].transform.position = ilI4;
		}
	}

	private void MoveOuterLasers()
	{
		// MoveOutLaserImpacts reads outerArmor[0] and outerLasers[0] directly, so the laser update
		// is skipped unless both exist.
		if (outerLasers.Length == 0 || outerLaserImpacts.Length == 0 || outerArmor.Length == 0)
		{
			return;
		}

		if (outerArmor[0] == null || outerLasers[0] == null)
		{
			return;
		}

		MoveOutLasers();

		MoveOutLaserImpacts();

		ScaleLasers();
	}
	private void ScaleLasers()
	{
		Vector3 newLaserScaling = originalScale;

		// This matches the √2·distance gap between two neighbouring outer armor corners, less
		// scalingParameter. With distance 10 and parameter 0.5 it gives 1.414 * 9.5 ≈ 13.43.
		newLaserScaling.x = Mathf.Sqrt(2) * (outerArmorDistance - scalingParameter);

		if (newLaserScaling.x == 0)
		{
			return;
		}

		if (outerLasers[0] != null)
		{
			outerLasers[0].transform.localScale = newLaserScaling;
		}
		if (outerLasers[1] != null)
		{
			outerLasers[1].transform.localScale = newLaserScaling;
		}
		if (outerLasers[2] != null)
		{
			outerLasers[2].transform.localScale = newLaserScaling;
		}
		if (outerLasers[3] != null)
		{
			outerLasers[3].transform.localScale = newLaserScaling;
		}
	}

	/// <summary>
	/// Puts the four outer lasers on the ±z and ±x axes at sin(angle) times the armor distance. At
	/// 45° and distance 10 that is 7.07 units, the same axis coordinate as the diagonal armor
	/// corners, so each laser sits midway between two corners.
	/// </summary>
	private void MoveOutLasers()
	{
		// Mathf.Sin takes radians, so angle is converted from degrees first.
		outerLaserOffset = Mathf.Sin(angle * Mathf.Deg2Rad) * outerArmorDistance;
		if (outerLasers[0] != null)
		{
			outerLasers[0].transform.position = transform.position + new Vector3(0, 0, 1) * outerLaserOffset;
		}
		if (outerLasers[1] != null)
		{
			outerLasers[1].transform.position = transform.position + new Vector3(0, 0, -1) * outerLaserOffset;
		}
		if (outerLasers[2] != null)
		{
			outerLasers[2].transform.position = transform.position + new Vector3(1, 0, 0) * outerLaserOffset;
		}
		if (outerLasers[3] != null)
		{
			outerLasers[3].transform.position = transform.position + new Vector3(-1, 0, 0) * outerLaserOffset;
		}
	}
	/// <summary>
	/// This has to run after MoveOutLasers, because it reads the position just given to laser 0.
	/// Laser 0 is at the boss's x, so the gap is -0.707·distance minus outerLaserImpactArmorOffset.
	/// With distance 10 and offset 3 that is -10.07, and each laser gets one impact that far to
	/// each side across its axis.
	/// </summary>
	private void MoveOutLaserImpacts()
	{
		outerLaserImpactOffset = outerLasers[0].transform.position.x - outerArmor[0].transform.position.x - outerLaserImpactArmorOffset;
		if (outerLaserImpacts[0] != null)
		{
			outerLaserImpacts[0].transform.position = outerLasers[0].transform.position + new Vector3(-1, 0, 0) * outerLaserImpactOffset;
		}
		if (outerLaserImpacts[1] != null)
		{
			outerLaserImpacts[1].transform.position = outerLasers[0].transform.position + new Vector3(1, 0, 0) * outerLaserImpactOffset;
		}
		if (outerLaserImpacts[2] != null)
		{
			outerLaserImpacts[2].transform.position = outerLasers[1].transform.position + new Vector3(-1, 0, 0) * outerLaserImpactOffset;
		}

		if (outerLaserImpacts[3] != null)
		{
			outerLaserImpacts[3].transform.position = outerLasers[1].transform.position + new Vector3(1, 0, 0) * outerLaserImpactOffset;
		}

		if (outerLaserImpacts[4] != null)
		{
			outerLaserImpacts[4].transform.position = outerLasers[2].transform.position + new Vector3(0, 0, -1) * outerLaserImpactOffset;
		}

		if (outerLaserImpacts[5] != null)
		{
			outerLaserImpacts[5].transform.position = outerLasers[2].transform.position + new Vector3(0, 0, 1) * outerLaserImpactOffset;
		}
		if (outerLaserImpacts[6] != null)
		{
			outerLaserImpacts[6].transform.position = outerLasers[3].transform.position + new Vector3(0, 0, -1) * outerLaserImpactOffset;
		}
		if (outerLaserImpacts[7] != null)
		{
			outerLaserImpacts[7].transform.position = outerLasers[3].transform.position + new Vector3(0, 0, 1) * outerLaserImpactOffset;
		}
	}
	private void MoveOuterArmor()
	{
		Vector3 boss = transform.position;
		Vector3 outerPos1 = boss + new Vector3(1, 0, -1).normalized * outerArmorDistance;
		Vector3 outerPos2 = boss + new Vector3(1, 0, 1).normalized * outerArmorDistance;
		Vector3 outerPos3 = boss + new Vector3(-1, 0, -1).normalized * outerArmorDistance;
		Vector3 outerPos4 = boss + new Vector3(-1, 0, 1).normalized * outerArmorDistance;

		if (outerArmor[0] != null)
		{
			outerArmor[0].transform.position = outerPos1;
		}
		if (outerArmor[1] != null)
		{
			outerArmor[1].transform.position = outerPos2;
		}
		if (outerArmor[2] != null)
		{
			outerArmor[2].transform.position = outerPos3;
		}
		if (outerArmor[3] != null)
		{
			outerArmor[3].transform.position = outerPos4;
		}
	}
	/// <summary>
	/// Turrets hang turretDepth below the boss and mirror turretDir into four x/z quadrants at
	/// turretDistance. In Unity a zero turretDir normalizes to zero, which stacks all four at the
	/// lowered center. Turrets 0 and 2 then shift with leftSide, and 1 and 3 with rightSide.
	/// </summary>
	private void MoveTurrets()
	{
		Vector3 boss = transform.position + Vector3.down * turretDepth;
		Vector3 turretPos1 = (boss + new Vector3(turretDir.x, 0, -turretDir.z).normalized * turretDistance);
		Vector3 turretPos2 = (boss + new Vector3(-turretDir.x, 0, -turretDir.z).normalized * turretDistance);
		Vector3 turretPos3 = (boss + new Vector3(turretDir.x, 0, turretDir.z).normalized * turretDistance);
		Vector3 turretPos4 = (boss + new Vector3(-turretDir.x, 0, turretDir.z).normalized * turretDistance);

		if (turrets[0] != null)
		{
			turrets[0].transform.position = turretPos1 - dirToSide[0] * sidesDistance;
		}
		if (turrets[1] != null)
		{
			turrets[1].transform.position = turretPos2 - dirToSide[1] * sidesDistance;
		}
		if (turrets[2] != null)
		{
			turrets[2].transform.position = turretPos3 - dirToSide[0] * sidesDistance;
		}
		if (turrets[3] != null)
		{
			turrets[3].transform.position = turretPos4 - dirToSide[1] * sidesDistance;
		}


	}

	/// <summary>
	/// The setter moves external armor only when the value actually changes, so Update can assign
	/// it on every frame. The backing value starts at 0, so the first non-zero assignment places
	/// the pieces.
	/// </summary>
	public float externalArmorDistance
	{
		get { return _externalArmorDistance; }
		set
		{
			if (value != _externalArmorDistance)
			{
				_externalArmorDistance = value;

				for (int i = 0; i < externalArmor.Length; i++)
				{
					MoveEXTArmor(i);
				}
			}
		}
	}
	/// <summary>
	/// Unity's equality treats destroyed objects as null, so destroyed or empty slots are skipped.
	/// Indexes 0 and 1 shift with leftSide and 2 and 3 with rightSide; other indexes get no side
	/// shift. The inspector offset for the index is added last.
	/// </summary>
	private void MoveEXTArmor(int _index)
	{
		if (externalArmor[_index] != null)
		{
			Vector3 pos = transform.position - dirToEXTArmor[_index] * externalArmorDistance;

			if (_index == 0 || _index == 1)
			{
				pos -= dirToSide[0] * sidesDistance * offsetFix + dirToSide[0] * offsetFixAdd;
			}
			else if (_index == 2 || _index == 3)
			{
				pos -= dirToSide[1] * sidesDistance * offsetFix + dirToSide[1] * offsetFixAdd;
			}

			Vector3 offset = Vector3.zero;
			if (externalArmorOffset[_index] != default(Vector3))
			{
				offset = externalArmorOffset[_index];
			}

			externalArmor[_index].transform.position = pos + offset;
		}
	}
	/// <summary>
	/// Unity destroys the object after the current update loop. From then on, the null check in
	/// MoveEXTArmor skips the slot.
	/// </summary>
	public void DestroyEXTArmor(int _index)
	{
		Destroy(externalArmor[_index]);

	}

	/// <summary>
	/// Layer 2 is placed outward from layer 1, so a change to the layer 1 distance also re-places
	/// layer 2. The second loop uses armorLayer1's length to index armorLayer2.
	/// </summary>
	public float armorDistanceLayer1
	{
		get { return _armorDistanceLayer1; }
		set
		{
			if (value != _armorDistanceLayer1)
			{
				_armorDistanceLayer1 = value;

				for (int i = 0; i < armorLayer1.Length; i++)
				{
					MoveLONEArmor(i);
				}
				for (int i = 0; i < armorLayer1.Length; i++)
				{
					MoveLTWOArmor(i);
				}
			}
		}
	}
	private void MoveLONEArmor(int _index)
	{
		if (armorLayer1[_index] != null)
		{
			Vector3 pos = transform.position - dirToLONEArmor[_index] * armorDistanceLayer1;

			if (_index == 0 || _index == 1)
			{
				pos -= dirToSide[0] * sidesDistance * offsetFix + dirToSide[0] * offsetFixAdd;
			}
			else if (_index == 2 || _index == 3)
			{
				pos -= dirToSide[1] * sidesDistance * offsetFix + dirToSide[1] * offsetFixAdd;
			}

			Vector3 offset = Vector3.zero;
			if (armorLayer1Offset[_index] != default(Vector3))
			{
				offset = armorLayer1Offset[_index];
			}

			armorLayer1[_index].transform.position = pos + offset;
		}
	}
	public void DestroyLONEArmor(int _index)
	{
		Destroy(armorLayer1[_index]);
	}

	public float armorDistanceLayer2
	{
		get { return _armorDistanceLayer2; }
		set
		{
			if (value != _armorDistanceLayer2)
			{
				_armorDistanceLayer2 = value;

				for (int i = 0; i < armorLayer2.Length; i++)
				{
					MoveLTWOArmor(i);
				}
			}
		}
	}
	private void MoveLTWOArmor(int _index)
	{
		if (armorLayer2[_index] != null)
		{
			// Layer 2 stacks on layer 1 because both diagonal offsets are subtracted. With layer
			// distances 2 and 3, a piece sits 5 units along x and along z before the side shift.
			Vector3 pos = transform.position - dirToLONEArmor[_index] * armorDistanceLayer1 - dirToLTWOArmor[_index] * armorDistanceLayer2;
			if (_index == 0 || _index == 1)
			{
				pos -= dirToSide[0] * sidesDistance * offsetFix + dirToSide[0] * offsetFixAdd;
			}
			else if (_index == 2 || _index == 3)
			{
				pos -= dirToSide[1] * sidesDistance * offsetFix + dirToSide[1] * offsetFixAdd;
			}

			Vector3 offset = Vector3.zero;
			if (armorLayer2Offset[_index] != default(Vector3))
			{
				offset = armorLayer2Offset[_index];
			}

			armorLayer2[_index].transform.position = pos + offset;
		}
	}
	public void DestroyLTWOArmor(int _index)
	{
		Destroy(armorLayer2[_index]);
	}

	public float sidesDistance
	{
		get { return _sidesDistance; }
		set
		{
			if (value != _sidesDistance)
			{
				_sidesDistance = value;

				MoveSides();
				MoveTurrets();
			}
		}
	}

	/// <summary>
	/// This indexes 0 to 3 directly. Each ring armor array and its offset array must hold at least
	/// four entries, and leftSide and rightSide must both be assigned.
	/// </summary>
	void MoveSides()
    {
		leftSide.transform.position = transform.position - dirToSide[0] * sidesDistance;
		rightSide.transform.position = transform.position - dirToSide[1] * sidesDistance;

		for (int i = 0; i < 4; i++)
		{
			MoveEXTArmor(i);
			MoveLONEArmor(i);
			MoveLTWOArmor(i);
		}
	}

    /// <summary>
    /// The property assignments do work only when an inspector value has changed, while the four
    /// Move calls run on every frame. MoveTurrets is also called by the sidesDistance setter, so on
    /// a frame where that changes it runs twice with the same result.
    /// </summary>
    private void Update()
	{
		externalArmorDistance = externalArmorDist;
		armorDistanceLayer1 = armorDistLayer1;
		armorDistanceLayer2 = armorDistLayer2;

		sidesDistance = sidesDistanceSet;

		MoveTurrets();
		MoveOuterArmor();
		MoveOuterLasers();
		MoveInnerLasers();
	}
}
