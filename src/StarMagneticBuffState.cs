/*
 * Raises a character's magnetic radius by the fraction passed as the third argument and ends at
 * once; the increase is not undone when the state ends.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class StarMagneticBuffState : TSkillState<eSKILL>
{
    private Character character;
    private float increasePer;

    public StarMagneticBuffState()
    {
        m_eState = eSKILL.STAR_MAGNETIC_BUFF;
    }

    public override void BeginState()
    {
        base.BeginState();

        var skill = (ST_SKILL)m_arg[0];
        character = (Character)m_arg[1];
        if (skill == null || character == null)
        {
            EndState();
            return;
        }

        increasePer = (float)m_arg[2];
        // Growth is relative: radius 10 with 0.2 becomes 12, and each run compounds on the last.
        character.MagneticRadius += (character.MagneticRadius * increasePer);
        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
