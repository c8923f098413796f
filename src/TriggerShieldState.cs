/*
 * Adds TRIGGER_SHIELD to the unit in the first argument; BeginState does not end the state, so it
 * stays registered until EndState runs.
 */
using UnityEngine;

public class TriggerShieldState : TSkillState<eSKILL>
{
    private BaseUnit unit;

    public TriggerShieldState()
    {
        m_eState = eSKILL.TRIGGER_SHIELD;
    }

    public override void BeginState()
    {
        base.BeginState();

        unit = (BaseUnit)m_arg[0];
        if (unit != null) unit.AddBuff(eSKILL.TRIGGER_SHIELD);
        
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
