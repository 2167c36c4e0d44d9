/*
 * Plays one player's shield animation. A SHIELD_IMPACT event whose data names this player triggers
 * the hit animation, and SHIELD_UPDATE or Start returns the shield to Idle. Listeners are added in
 * Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Player
{
	public class ShieldIndicator:TAGameObject
	{
		Animator shieldAnimator;

		public PlayerData PlayerData { get; set; }

		void Awake()
		{
			EventManager.Instance.AddEventListener(Globals.SHIELD_IMPACT, OnEvent);
			EventManager.Instance.AddEventListener(Globals.SHIELD_UPDATE, OnEvent);

			shieldAnimator= transform.GetComponentInChildren<Animator>();
		}

		void Start()
		{
			OnInitilize();
		}

		void OnDestroy()
		{
			EventManager.Instance.RemoveEventListener(Globals.SHIELD_IMPACT, OnEvent);
			EventManager.Instance.RemoveEventListener(Globals.SHIELD_UPDATE, OnEvent);
		}

		public void OnEvent(EventType evtData)
		{
			if (evtData.type == Globals.SHIELD_IMPACT)
			{
				// The data "1" or "2" must match PlayerData.playerNum, so PlayerData has to be set
				// before any impact event arrives.
				if ((evtData.data.Equals("1") && PlayerData.playerNum == 1) || (evtData.data.Equals("2") && PlayerData.playerNum == 2)) 
				{
					shieldAnimator.Play("ShieldHitAnim", -1);
				}
			}
			else if (evtData.type==Globals.SHIELD_UPDATE)
			{
				OnInitilize();
			}
		}

		private void OnInitilize()
		{
			shieldAnimator.Play("Idle", -1);
        }

		private void OnUpdate(int _shieldPart)
		{
			
		}
	}
}
