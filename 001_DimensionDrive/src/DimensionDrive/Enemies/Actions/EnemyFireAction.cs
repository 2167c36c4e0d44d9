/*
 * An enemy action that fires a weapon from one or more cannons for a set duration. Start builds a
 * BasicFire for the configured weapon type, gathers cannons and registers for fixed updates; each
 * update advances elapsed time, optionally re-aims and fires, until the duration passes and the
 * action unregisters and finishes. Unless WeaponsNames is set before start, the action object is
 * the only cannon.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
    // Modified: 05/06/2019 generic data
    public class EnemyFireAction : EnemyAction, IUpdatableObject
    {
        // Members ...................................................................
        private BasicFire basic_fire;
        protected List<GameObject> canons;
        /// <summary>
        /// Passed to BasicFire as the fire ratio and reused as the aim tween duration.
        /// </summary>
        private float fireRatio;
        private float time;
        private float elapsedTime;
    	/// <summary>
    	/// Status from the previous update, used to catch the moment cooling down ends.
    	/// </summary>
    	private BasicFire.FIRING_STATUS prevStatus;

    	public EnemyWeaponsManager.EnemyWeapons WeaponType
    	{
    		get; set;
    	}
    	public string[] WeaponsNames
    	{
    		get; set;
    	}
    	public bool IsAiming
    	{
    		get; set;
    	}
    	public int FiringAngle
    	{
    		get; set;
    	}
        // Functions ...................................................................    
        public EnemyFireAction(FireSimple fireData)
        {
            // A null weapon type name falls back to the enum's zero value; any other name must
            // match a member or Enum.Parse throws.
            WeaponType = (EnemyWeaponsManager.EnemyWeapons)((fireData.weaponType == null ) ? 0 : (EnemyWeaponsManager.EnemyWeapons)System.Enum.Parse(typeof(EnemyWeaponsManager.EnemyWeapons), fireData.weaponType));
    		elapsedTime = 0f; ActionObject = null; fireRatio = fireData.fireRatio; time = fireData.time; IsAiming = fireData.isAiming; data = fireData; FiringAngle = fireData.firingAngle; IsActive = false;
        }

        public override void ActionStart( )
        {
            basic_fire = new BasicFire(EnemyWeaponsManager.EnemyWeapons.SimpleBullet0);
            basic_fire.WeaponType = WeaponType;
            OnIntializeWeapons();		
    		GameLogic.Instance.RegisterFixedUpdatableObject (this);
            IsActive = true;
        }
        public void OnActionFinished()
        {
            GameLogic.Instance.UnRegisterFixedUpdatableObject (this);
            OnFinish ();
            IsActive = false;
        }

        public override void ActionReset()
        {
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            elapsedTime = 0f;
            IsActive = false;
            basic_fire = null;
        }

        private void OnIntializeWeapons()
        {
            canons = new List<GameObject>(); 
            if (WeaponsNames == null)
            {
                canons.Add(ActionObject);
                return;
            }
            // Search for EnemyWeapons
            for (int i = 0; i < WeaponsNames.Length; i++)
            {
                GameObject weapon;

                weapon = ActionObject.getChildGameObject(WeaponsNames[i]);
                // Names with no matching child are skipped, so the cannon list can end up empty.
                if (weapon == null) continue;

                canons.Add(weapon.gameObject);
            }
        }
        public void OnUpdate(float dt)
        {
            if (!IsActive) return;
            elapsedTime += dt;
            // Elapsed time sums the dt values, e.g. with time 3 the action finishes on the first
            // update whose total passes 3.
            if (elapsedTime > time)
            {
                OnActionFinished();
                return;
            }
    		if ( IsAiming )
    		{
    			// Aiming runs only on the update where status switches from COOLING_DOWN to FIRE,
    			// not every frame.
    			if (basic_fire.status.Equals(BasicFire.FIRING_STATUS.FIRE) && prevStatus.Equals(BasicFire.FIRING_STATUS.COOLING_DOWN))
    				Aim();
    		}
            basic_fire.FireSimple(canons, fireRatio, FiringAngle);
    		prevStatus = basic_fire.status;
        }
    	void Aim()
    	{
    		bool positive;
    		float Angle;
    		float playerAngle = EnemyManager.Instance.AngleToPlayer(ActionObject);

    		// Angle is the unsigned gap between yaw and player angle; the sign picks the axis,
    		// e.g. yaw 90 and player 30 give 60 degrees about down.
    		if (ActionObject.transform.rotation.eulerAngles.y > playerAngle) { positive = false; Angle = ActionObject.transform.rotation.eulerAngles.y - playerAngle; }
    		else   { positive = true; Angle = playerAngle - ActionObject.transform.rotation.eulerAngles.y; }

    		LeanTween.rotateAround(ActionObject, positive ? Vector3.up : Vector3.down, Angle, fireRatio).setEase(LeanTweenType.easeOutCirc);

    	}
    }
}
