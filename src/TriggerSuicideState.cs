/*
 * Marks the unit passed as the first argument with the TRIGGER_SUICIDE buff and ends at once; a
 * null unit just ends the state.
 */
using UnityEngine;

public class TriggerSuicideState : TSkillState<eSKILL>
{
    private BaseUnit unit;

    public TriggerSuicideState()
    {
        m_eState = eSKILL.TRIGGER_SUICIDE;
    }

    public override void BeginState()
    {
        base.BeginState();

        unit = (BaseUnit)m_arg[0];
        if (unit != null) unit.AddBuff(eSKILL.TRIGGER_SUICIDE);

        EndState();
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
