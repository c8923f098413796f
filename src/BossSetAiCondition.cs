/*
 * When its state begins, this FSM action passes conditionIndex to the current boss's
 * SetAiCondition. It does nothing when the manager or the boss is missing.
 */
using FSM;
using UnityEngine;

public class BossSetAiCondition : CustomAction
{
    public int conditionIndex = 0;

    public override void BeginState()
    {
        base.BeginState();

        if ( UnitControlManager.Instance == null ) return;
        if ( UnitControlManager.Instance.CurrentBoss == null ) return;

        UnitControlManager.Instance.CurrentBoss.SetAiCondition(conditionIndex);
    }
}
