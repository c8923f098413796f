/*
 * Adds TRIGGER_BOMBER_CROSS to the unit in the first argument; BeginState does not end the state,
 * so it stays registered until EndState is called.
 */
using UnityEngine;

public class TriggerBomberCrossState : TSkillState<eSKILL>
{
    private BaseUnit unit;

    public TriggerBomberCrossState()
    {
        m_eState = eSKILL.TRIGGER_BOMBER_CROSS;
    }

    public override void BeginState()
    {
        base.BeginState();

        unit = (BaseUnit)m_arg[0];
        if (unit != null) unit.AddBuff(eSKILL.TRIGGER_BOMBER_CROSS);

    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
