/*
 * Marks the unit passed as the first argument with the TRIGGER_SPLIT buff and ends at once; a null
 * unit just ends the state.
 */
using UnityEngine;

public class TriggerSplitState : TSkillState<eSKILL>
{
    private BaseUnit unit;

    public TriggerSplitState()
    {
        m_eState = eSKILL.TRIGGER_SPLIT;
    }

    public override void BeginState()
    {
        base.BeginState();

        unit = (BaseUnit)m_arg[0];
        if (unit != null) unit.AddBuff(eSKILL.TRIGGER_SPLIT);

        EndState();
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
