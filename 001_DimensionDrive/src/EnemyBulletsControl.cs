using UnityEngine;
using System;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using ObdaRex;

/// <summary>
/// Base class for the enemies bullets.
/// </summary>
public abstract class EnemyBulletsControl: TAGameObject, IUpdatableObject 
{
    public EnemyWeaponsManager.EnemyWeapons weaponType;

    [SerializeField]
    protected float speed = 100.0f;

    [SerializeField]
    private int damage = 1;

    [SerializeField]
    private float coolDown = 0.5f;

    /// <summary>
    /// Update function called by the fixed rate, this function will be called
    /// if the register function was called. For this script this function is called from OnSpawned
    /// </summary>
    /// <param name="dt"></param>
    public void OnUpdate(float dt)
    {
        // All bullets of this base travel toward world -Z at speed units per second.
        Vector3 axis = Vector3.back;

        Vector3 offset = axis * dt * speed;
        myTransform.Translate(offset, Space.World);

    }

    private void OnTriggerEnter(Collider other)
    {

        if (isActive)
        {
            // Any "Colliders" tagged object removes the bullet without effect or damage.
            if (other.tag.Equals("Colliders"))
            {
                OnCollider();
            }
            // if the collision is with the player
            else if (other.tag.Equals("Player") && !other.gameObject.name.Equals("JumpWarningCollider") )
            {
                OnPlayer(other.transform.parent.parent.name);
            }
            // the bullet has collider with the environment (it exploded)
            else if (other.tag.Equals("Environment"))
            {
                OnEnvironment();
            }
        }
    }

    /// <summary>
    /// Handle the logic when the enemy has collide with;
    /// </summary>
    protected void OnCollider()
    {
        // Clearing isActive after despawning keeps a second trigger in the same frame from
        // despawning the bullet twice.
        if (isActive)
        {
            EnemyWeaponsManager.Instance.DespawnEnemyWeapon(myTransform, weaponType);

            isActive = false;
        }
    }

    /// <summary>
    /// Handle the logic when the bullet has collide with the player colider
    /// </summary>
    protected void OnPlayer(string _player)
    {
        if (isActive)
        {
            // Cleared before raising the event so a handler's reaction cannot cause a second hit.
            isActive = false;
            
            EventManager.Instance.RaiseEvent(new WeaponColEvent(Globals.PLAYER_COL_WEAPON, 
                _player.Equals("Player1") ? "1" : "2", damage, myTransform.position));
            OnDespawnBullet();
        }
    }

    /// <summary>
    /// Handle the logic when the bullets has colider with the environment.
    /// </summary>
    protected void OnEnvironment()
    {
        if (isActive)
        {
            isActive = false;
            EffectsManager.Instance.SpawnEnemySplash(myTransform);
            OnDespawnBullet();
        }
    }

    private void OnDespawnBullet()
    {
        EnemyWeaponsManager.Instance.DespawnEnemyWeapon(myTransform, weaponType);
    }
}
