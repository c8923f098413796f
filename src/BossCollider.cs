/*
 * When its state begins, this FSM action turns the current boss's collider on or off to match
 * `enable`. It does nothing if there is no manager or no boss.
 */
using FSM;
using UnityEngine;

public class BossCollider : CustomAction
{
    public bool enable = false;

    public override void BeginState()
    {
        base.BeginState();

        if ( UnitControlManager.Instance != null && UnitControlManager.Instance.CurrentBoss != null )
        {
            UnitControlManager.Instance.CurrentBoss.SetColliderEnable(enable);
        }
    }
}
