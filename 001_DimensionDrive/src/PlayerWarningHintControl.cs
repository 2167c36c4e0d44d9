using System;
using ObdaRex;
using UnityEngine;

/// <summary>
/// Sits on the jump hint, where the ship would land on the other half, and reports level geometry
/// (tag "Environment") entering and leaving it, so the jump warning can show while a jump would
/// crash.
/// </summary>
public class PlayerWarningHintControl : TAGameObject
{
    public Action OnCollision { get; set; }
    public Action OnCollisionExit { get; set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Environment") && OnCollision != null)
        {
            OnCollision();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Environment") && OnCollisionExit != null)
        {
            OnCollisionExit();
        }
    }
}
