/*
 * Timed buff that replaces the main character's magnetic radius with the skill's first Arg1 value
 * and restores the saved radius once the run time passes. The timer advances in PostUpdateState
 * and freezes once the stage-clear event fires, after which the state stays active until EndState
 * is called.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class MagneticUpState : TSkillState<eSKILL>
{
    /// <summary>
    /// Set by the stage-clear handler; while true the timer stops advancing.
    /// </summary>
    private bool bPause = false;

    private float runTime;

    private float magneticRadius;
    private float orignRadius;

    private float currentTime;

    public MagneticUpState()
    {
        m_eState = eSKILL.MAGNETIC_UP;
    }

    public override void BeginState()
    {
        base.BeginState();
        var skill = (ST_SKILL)m_arg[0];

        runTime = skill.RunTime;
        magneticRadius = skill.Arg1[0];
        bPause = false;

        currentTime = 0;

        if (UnitControlManager.Instance.MainCharacter == null)
        {
            EndState();
            return;
        }
        // The previous radius is saved before it is replaced, so EndState can put it back.
        orignRadius = UnitControlManager.Instance.MainCharacter.MagneticRadius;
        UnitControlManager.Instance.MainCharacter.MagneticRadius = magneticRadius;

        // Subscribed here and removed in EndState, keeping one handler per run.
        StageManager.Instance.onStageClear += OnStageClear;
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();
        if (bPause == true)
            return;

        // The check comes before the add, so the state ends one update after currentTime first
        // exceeds runTime.
        if(currentTime > runTime)
        {
            EndState();
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;
    }

    void OnStageClear()
    {
        bPause = true;
    }

    public override void EndState()
    {
        StageManager.Instance.onStageClear -= OnStageClear;

        currentTime = 0.0f;
        if (UnitControlManager.Instance.MainCharacter != null)
            UnitControlManager.Instance.MainCharacter.MagneticRadius = orignRadius;
        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
