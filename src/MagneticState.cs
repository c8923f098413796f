/*
 * Switches on the character's magnetic pull, with a radius taken from the skill row by the
 * character's magnetic level, and ends right away.
 */
using UnityEngine;

public class MagneticState : TSkillState<eSKILL>
{
    Character character;

    public MagneticState() : base() {
        m_eState = eSKILL.MAGNETIC;
    }
    
    public override void BeginState() {
        base.BeginState();
        UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
        character = (Character)m_arg[1];

        if (skill == null || character == null)
        {
            EndState();
            return;
        }

        // The level is one-based and clamped at the bottom: levels 0 and 1 both read Arg1[0], and
        // level 3 reads Arg1[2].
        int index = character.magneticLevel - 1;

        if (index < 0)
        {
            index = 0;
        }

        character.ActMagnetic = true;
        character.MagneticRadius = skill.Arg1[index];
        
        EndState();
    }
        
    public override void EndState() {
        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
