/*
 * Carries a damage amount and a world impact position alongside the base event's type and data
 * strings.
 */
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;

public class WeaponColEvent : EventType 
{
	public int damage;
	public Vector3 impactPosition;
	
	public WeaponColEvent(string _type, string _data, int _damage, Vector3 _pos) : base(_type,_data)
	{
		damage = _damage;
		impactPosition = _pos;
	}
}
