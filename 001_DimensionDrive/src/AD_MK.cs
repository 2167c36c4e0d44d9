/*
 * Holds the tuning values for one AD enemy, parsed from EnemyConfiguration strings, plus an array
 * of 2D positions. The property setter and InitializePositions both store the caller's array
 * reference without copying it. Parsing with InvariantCulture means a value such as "1.5" reads as
 * one and a half on any device locale.
 */
using UnityEngine;
/// <summary>
/// The constructor reads each setting from _conf, using keys built as the name plus a suffix.
/// </summary>
public class AD_MK : Enemy {

    public float timeFiring;
    public float weaponRotSpeed;
    private Vector2[] positions;

    public float rigthAngle;
    public float leftAngle;

    public AD_MK(string _name, EnemyConfiguration.CONF_TYPE _conf) : base(_name, _conf) {

        // float.Parse throws a FormatException if the configured text is not a number, so a bad
        // entry stops construction.
        timeFiring = float.Parse(EnemyConfiguration.Instance.GetValueForKey(_name + "_TIME_FIRING", _conf), System.Globalization.CultureInfo.InvariantCulture);
        weaponRotSpeed = float.Parse(EnemyConfiguration.Instance.GetValueForKey(_name + "_WEAPON_ROT_SPEED", _conf), System.Globalization.CultureInfo.InvariantCulture);

        rigthAngle = float.Parse(EnemyConfiguration.Instance.GetValueForKey(_name + "_WEAPON_RIGHT_ANGLE", _conf), System.Globalization.CultureInfo.InvariantCulture);
        leftAngle = float.Parse(EnemyConfiguration.Instance.GetValueForKey(_name + "_WEAPON_LEFT_ANGLE", _conf), System.Globalization.CultureInfo.InvariantCulture);

    }

    public Vector2[] Positions {
        get {
            return positions;
        }

        set {
            positions = value;
        }
    }

    public void InitializePositions(Vector2[] _positions) {
        positions = _positions;
    }

}
