/*
 * Skill state for ATKPOW_UP that applies nothing when it begins and only unregisters itself from
 * its caller when ended.
 */
using UnityEngine;

public class AtkPowUpState : TSkillState<eSKILL>
{
    public AtkPowUpState()
    {
        m_eState = eSKILL.ATKPOW_UP;
    }

    public override void BeginState()
    {
        base.BeginState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
