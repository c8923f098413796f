/*
 * Plays the boss's transformation. BeginState triggers the "ChangeRobot" animation, sets the
 * "Rotation" flag and plays a sound. PostUpdateState ends the state once the timer reaches the
 * skill's run time, and EndState activates part 0 and reports the skill's end.
 */
using UnityEngine;

public class HE280R_TransformState : TSkillState<eSKILL>
{
    #region MemberVariable
    private float currentTime;
    private float runTime;
    #endregion

    #region Property
    #endregion

    #region Base
    public HE280R_TransformState()
    {
        m_eState = eSKILL.HE280R_TRANSFORM;
    }

    public override void BeginState()
    {
        base.BeginState();

        UnityEngine.DataTable.ST_SKILL skillInfo = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
        if (skillInfo == null || UnitControlManager.Instance.CurrentBoss == null)
        {
            EndState();
            return;
        }

        // Only RunTime is used from the skill record; with RunTime 2.5, the state ends on the
        // first frame where the accumulated time reaches 2.5.
        runTime = skillInfo.RunTime;

        currentTime = 0.0f;

        // 애니메이션 활성화
        UnitControlManager.Instance.CurrentBoss.unitObject.SetTrigger("ChangeRobot");
        // EndState does not clear this flag.
        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rotation", true);

        gameSound.PlayOneShotAudio("HE280R_appear", eSoundType.FX);

    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        currentTime += GameTimer.smoothDeltaTime;

        if (currentTime >= runTime)
        {
            EndState();
            return;
        }
    }

    public override void EndState()
    {
        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            // Part 0 is the only part activated here; the other parts are not touched.
            UnitControlManager.Instance.CurrentBoss.enemyPart[0].enemy.gameObject.SetActive(true);

			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
    #endregion

    #region Call Function
    #endregion
}
