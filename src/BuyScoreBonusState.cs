/*
 * Purchased score bonus that adds the skill's first Arg1 value to the global score rate once,
 * guarded by the BUY_SCOREBONUS buff, then ends at once.
 */
using UnityEngine;
using System;
using static UnityEngine.DataTable;


public class BuyScoreBonusState : TSkillState<eSKILL>
{
    public BuyScoreBonusState()
    {
        m_eState = eSKILL.BUY_SCOREBONUS;
    }

    public override void BeginState()
    {
        base.BeginState();

        ST_SKILL skill = (ST_SKILL)m_arg[0];

        // A repeat purchase while the buff is present adds nothing; e.g. Arg1[0] of 0.5 lifts a
        // rate of 1 to 1.5 only once.
        if (skill == null ||UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.BUY_SCOREBONUS) == true)
        {
            EndState();
            return;
        }

        UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.BUY_SCOREBONUS);
        UnitControlManager.Instance.ScoreRate += skill.Arg1[0];
        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
