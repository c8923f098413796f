/*
 * Marks the unit passed as the first argument with the TRIGGER_BODYRUSH buff and ends at once; a
 * null unit just ends the state.
 */
using UnityEngine;

public class TriggerBodyRushState : TSkillState<eSKILL>
{
    BaseUnit unit;

    public TriggerBodyRushState()
    {
        m_eState = eSKILL.TRIGGER_BODYRUSH;
    }

    public override void BeginState()
    {
        base.BeginState();

        unit = (BaseUnit)m_arg[0];
        if (unit != null) unit.AddBuff(eSKILL.TRIGGER_BODYRUSH);

        EndState();
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
