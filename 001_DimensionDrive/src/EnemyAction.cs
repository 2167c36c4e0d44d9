/*
 * Base for enemy behaviours: a subclass acts on ActionObject in ActionStart, signals completion
 * through OnFinish and undoes pending work in ActionReset.
 */
using System;
using UnityEngine;
using DimensionDrive.Enemies.EnemyActions;
using DimensionDrive.Enemies.EnemyActions.Data;

public abstract class EnemyAction 
{
  public GenericActionData data;

    public abstract void ActionStart ();

    public System.Action OnFinish
    {
	    get;
	    set;
    }

	public bool IsActive
	{
		get;
		set;
	}

	public GameObject ActionObject
	{
		get;
		set;
	}

	public abstract void ActionReset();
}
