/*
 * Multiplies a unit's local scale by the skill's first Arg1 value once and ends; nothing reverts
 * the scale when the state ends.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class ScaleUpState : TSkillState<eSKILL>
{
    private BaseUnit unit;

    public ScaleUpState()
    {
        m_eState = eSKILL.SCALE_UP;
    }

    public override void BeginState()
    {
        base.BeginState();

        var skill = (ST_SKILL)m_arg[0];
        unit = (BaseUnit)m_arg[1];
        if (skill == null || unit == null)
        {
            EndState();
            return;
        }

        var pos = unit.transform.position;

        var orignScale = unit.transform.localScale;
        // Every axis is scaled: (1, 1, 1) with 1.5 becomes (1.5, 1.5, 1.5).
        orignScale *= skill.Arg1[0];
        unit.transform.localScale = orignScale;
        unit.transform.position = pos;

        EndState();
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
