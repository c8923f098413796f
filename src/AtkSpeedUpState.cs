/*
 * Skill state for ATKSPEED_UP: BeginState adds no effect of its own, and EndState removes the
 * state from the caller that holds it.
 */
using UnityEngine;

public class AtkSpeedUpState : TSkillState<eSKILL>
{
    public AtkSpeedUpState()
    {
        m_eState = eSKILL.ATKSPEED_UP;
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
