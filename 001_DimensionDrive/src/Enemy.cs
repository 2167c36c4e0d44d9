/*
 * Abstract base holding an enemy's stats and its named movement paths. The obsolete constructor
 * fills the stats from EnemyConfiguration with keys built from the enemy's name. BuildCurves reads
 * the "CR" and "CL" semicircle points from the move configuration into pathsList, and CircularMove
 * reads them through GetPath.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Enemy
{

    /********* Fields **********/
    protected String name;
    protected EnemyManager.EnemiesType type;
    protected float energyGiven;
    protected float armor;
    protected float shield;
    protected float pointsGiven;
    protected float vSpeed;
    protected float hSpeed;
    protected Boolean isActive;
    protected float firingRate;
    protected float explosion_size;
    /// <summary>
    /// Maps a path name to offsets relative to the enemy; CircularMove adds them to the enemy's
    /// local position when it starts.
    /// </summary>
    protected Dictionary<string, List<Vector3>> pathsList;
    protected float curveSpeed;

    /********* Properties **********/
    
    public EnemyConfiguration.CONF_TYPE confType { get; set; }
    public float CurveSpeed { get { return curveSpeed; } } 

    /// <summary>
    /// Returns null rather than throwing for an unknown name. CircularMove reads Count on the
    /// result without checking, so only names that BuildCurves added ("CR", "CL") work there.
    /// </summary>
    public List<Vector3> GetPath(string _pathName)
    {
        List<Vector3> path = null;
        if (pathsList.ContainsKey(_pathName))
        {
            path = pathsList[_pathName];
        }
        return path;
    }
    

    public float PointsGiven { get { return pointsGiven; } }
    public EnemyManager.EnemiesType Type { get { return type; } }
    public float FiringRate { get { return firingRate; } set { firingRate = value; } }
    public float EnergyGiven { get { return energyGiven; } }
    public float Armor { get { return armor; } }
    public float Shield { get { return shield; } set { shield = value; } }
    public string Name { get { return name; } }
    public float VSpeed { get { return vSpeed; } set { vSpeed = value; } }
    public float HSpeed { get { return hSpeed; } set { hSpeed = value; } }
    public Boolean IsActive { get { return isActive; } set { isActive = value; } }

    /// <summary>
    /// This constructor is deprecated.
    /// </summary>
    [System.ObsoleteAttribute("This constructor is deprecated, use the new JSON constructor", false)]
    public Enemy(String _name, EnemyConfiguration.CONF_TYPE _conf)
    {
        confType = _conf;
        name = _name;
        // The name must match an EnemiesType member exactly, with the same case; otherwise
        // Enum.Parse throws ArgumentException.
        type = (EnemyManager.EnemiesType)System.Enum.Parse(typeof(EnemyManager.EnemiesType), _name);

        // Keys are the name plus a suffix, such as "<name>_ENERGY_GIVEN". The invariant culture
        // makes "1.5" parse as 1.5 under any device locale, and a non-numeric value such as
        // "NO-VALUE" makes float.Parse throw FormatException.
        energyGiven = float.Parse(EnemyConfiguration.Instance.GetValueForKey(name + "_ENERGY_GIVEN", _conf), System.Globalization.CultureInfo.InvariantCulture);
        shield = float.Parse(EnemyConfiguration.Instance.GetValueForKey(name + "_SHIELD", _conf), System.Globalization.CultureInfo.InvariantCulture);        
        pointsGiven = float.Parse(EnemyConfiguration.Instance.GetValueForKey(name + "_POINTS_GIVEN", _conf), System.Globalization.CultureInfo.InvariantCulture);
        vSpeed = float.Parse(EnemyConfiguration.Instance.GetValueForKey(name + "_SPEED", _conf), System.Globalization.CultureInfo.InvariantCulture);
        isActive = false;
        firingRate = float.Parse(EnemyConfiguration.Instance.GetValueForKey(name + "_FIRING_RATE", _conf), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// MemberwiseClone copies fields one by one, so the copy shares reference fields such as
    /// pathsList with the original.
    /// </summary>
    public Enemy ShallowCopy()
    {
        return (Enemy) base.MemberwiseClone();
    }

    /// <summary>
    /// Dictionary.Add throws when a key already exists, so this can run only once per pathsList,
    /// and shallow copies share that same dictionary.
    /// </summary>
    protected void BuildCurves()
    {
        pathsList.Add("CR", BuildSemiCirCurves("CR"));
        pathsList.Add("CL", BuildSemiCirCurves("CL"));
    }

    private List<Vector3> BuildSemiCirCurves(string _name)
    {
        int j = 1;
        float x, z;
        string xTmp, zTmp;

        List<Vector3> tmpPath = new List<Vector3>();
        do
        {
            x = 0;
            z = 0;

            xTmp = EnemyConfiguration.Instance.GetValueForKey(_name + "_X" + j, EnemyConfiguration.CONF_TYPE.MOVE_CONF);
            zTmp = EnemyConfiguration.Instance.GetValueForKey(_name + "_Z" + j, EnemyConfiguration.CONF_TYPE.MOVE_CONF);

            // Pairs are read as "<name>_X1"/"<name>_Z1", then "_X2"/"_Z2", and so on, until either
            // value of a pair is empty or "NO-VALUE". With CR_X1, CR_Z1, CR_X2 and CR_Z2 present
            // and CR_X3 absent, the path has two points, each with y 0. A missing first pair gives
            // an empty list.
            if (xTmp != string.Empty && xTmp != "NO-VALUE" && zTmp != string.Empty && zTmp != "NO-VALUE")
            {
                x = float.Parse(xTmp, System.Globalization.CultureInfo.InvariantCulture);
                z = float.Parse(zTmp, System.Globalization.CultureInfo.InvariantCulture);

                tmpPath.Add(new Vector3(x, 0, z));
            }
            j++;
        } while (xTmp != string.Empty && xTmp != "NO-VALUE" && zTmp != string.Empty && zTmp != "NO-VALUE");
        return tmpPath;
    }
}
