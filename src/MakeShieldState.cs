/*
 * Timed shield on a given unit: it adds the MAKE_SHIELD buff, plays a shield effect attached to
 * the unit and counts its duration in PostUpdateState. EndState stops the effect, removes the buff
 * and clears the fields so the instance starts fresh on its next run.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class MakeShieldState : TSkillState<eSKILL>
{
    BaseUnit unit;

    private float runTime = 0;
    private float currentTime = 0;
    private Effect skillEffect;

    private string effectName = string.Empty;

    public MakeShieldState()
    {
        m_eState = eSKILL.MAKE_SHIELD;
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

        effectName = skill.EffectName[0];
        // Duration comes from Arg1[0], in the same time units as GameTimer.smoothDeltaTime.
        runTime = skill.Arg1[0];

        unit.AddBuff(eSKILL.MAKE_SHIELD);
        
        // The effect is raised 10 on y and moved 30 toward negative z from the unit, with a 90
        // degree x rotation and scale 55.
        var pos = unit.transform.position;
        pos.y += 10;
        pos.z -= 30;
        skillEffect = HFEffectManager.Instance.PlayEffect(effectName, true, unit.transform, pos, new Vector3(90, 0, 0), new Vector3(55, 55, 55));

        // Only enemy units play the shield sound.
        if(unit.unitType == eUnitType.ENEMY)
        {
            gameSound.PlayAudio("SpecialMon_02", false, eSoundType.FX);
        }
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        currentTime += GameTimer.smoothDeltaTime;
        // Time is added before the check, so with runTime 2 the state ends on the first update
        // where the total passes 2.
        if(currentTime > runTime)
        {
            EndState();
            return;
        }
    }

    public override void EndState()
    {
        if (skillEffect != null)
            HFEffectManager.Instance.StopEffect(skillEffect);

        effectName = string.Empty;

        runTime = 0.0f;
        currentTime = 0.0f;

        // unit may be null when BeginState bailed out early, so buff removal is guarded.
        if (unit != null)
        {
            unit.RemoveBuff(eSKILL.MAKE_SHIELD);
        }

        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
