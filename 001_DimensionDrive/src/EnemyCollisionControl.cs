/*
 * Relays Unity visibility and trigger events for an enemy to callbacks supplied in Initialize or
 * through the OnDisableWeaponsDLG property. Trigger entries are routed by the other collider's
 * tag, with the first match returning. Only "Colliders" objects are further split by name, into
 * despawn and disable-weapons cases. Each callback is checked for null before it is called.
 */
using System;
using UnityEngine;
using ObdaRex;

public class EnemyCollisionControl : TAGameObject
{
    public OnDeSpwanEnemy OnDespwanEnemyDLG;
    public Action OnPlayerBulletsDLG;
    public Action<int> OnPlyerCollisionDLG;
    public Action OnDisableWeaponsDLG
    {
        get; set;
    }
    public Action OnEnvCollisionDLG;
    private Action OnBecameVisibleAction;
    private Action OnBecameInvisibleAction;

    private Action onDespawnAction;

    /// <summary>
    /// Overwrites every callback on each call; an optional argument left out resets its callback to
    /// null. OnDisableWeaponsDLG is not touched here.
    /// </summary>
    public void Initialize(Action _OnPlayerBullets, OnDeSpwanEnemy _OnDespwanEnemy, Action<int> _OnPlayerCollision,
                  Action _OnEnvCollision, Transform _code, Transform _art,
                  Action _onBecameVisibleAction = null,
                  Action _onBecameInvisibleAction = null,
                  Action _onDespawnAction = null)
    {
        OnPlayerBulletsDLG = _OnPlayerBullets;
        OnDespwanEnemyDLG = _OnDespwanEnemy;
        OnPlyerCollisionDLG = _OnPlayerCollision;
        OnEnvCollisionDLG = _OnEnvCollision;
        OnBecameVisibleAction = _onBecameVisibleAction;
        OnBecameInvisibleAction = _onBecameInvisibleAction;

        onDespawnAction = _onDespawnAction;
    }

    /// <summary>
    /// Unity sends these visibility messages only when a Renderer on this object becomes visible or
    /// invisible to a camera.
    /// </summary>
    private void OnBecameVisible()
    {
        if (OnBecameVisibleAction != null)
            OnBecameVisibleAction();
    }

    private void OnBecameInvisible()
    {
        if (OnBecameInvisibleAction != null)
            OnBecameInvisibleAction();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerWeapons")
        {
            if (OnPlayerBulletsDLG != null)
                OnPlayerBulletsDLG();
            return;
        }

        if (other.tag == "Player")
        {
            // Any grandparent name containing '1' maps to player 1 and all others to player 2; the
            // lookup runs before the null check.
            var playerNum = other.transform.parent.parent.name.
                 Contains("1") ? 1 : 2;
            if (OnPlyerCollisionDLG != null)
                OnPlyerCollisionDLG(playerNum);
            return;
        }

        if (other.tag.Equals("Environment"))
        {
            if (OnEnvCollisionDLG != null)
                OnEnvCollisionDLG();
            return;
        }

        if (other.tag == "Colliders")
        {
            // "Bottom" is checked first. If no despawn action is set, control falls through to the
            // "DisableWeapons" name check.
            if (onDespawnAction != null && other.name.Contains("Bottom"))
            {
                onDespawnAction();
                return;
            }

            if (OnDisableWeaponsDLG != null && other.name.Contains("DisableWeapons"))
                OnDisableWeaponsDLG();

            return;
        }
    }
}
