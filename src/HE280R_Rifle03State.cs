/*
 * Runs a timed rifle attack using boss part 2. BeginState loads casting and run times, deactivates
 * parts 0 to 3, sets the "Rifle" animation flag and activates part 2. PostUpdateState makes that
 * part fire once the timer reaches the casting time and ends at the run time. EndState clears the
 * flag, stops firing and reports the skill's end.
 */
using UnityEngine;

public class HE280R_Rifle03State : TSkillState<eSKILL>
{
    #region MemberVariable
    private float currentTime;

    private float castingTime;
    private float runTime;

    private bool fire;

    /// <summary>
    /// Part slot 2; the initialiser and BeginState both set it, and EndState uses it.
    /// </summary>
    private int slotIndex = 2;
    #endregion

    #region Property
    #endregion

    #region Base
    public HE280R_Rifle03State()
    {
        m_eState = eSKILL.HE280R_RIFLE03;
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

        // CurrentBoss NULLCHECK 임시 수정
        if (UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;

        }

        castingTime = skillInfo.CastingTime;
        runTime = skillInfo.RunTime;

        currentTime = 0.0f;
        fire        = false;

        // 파트 활성화
        slotIndex = 2;
        // Deactivating all four first leaves only part 2 active during the skill.
        for (int i = 0; i < 4; i++)
            UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.SetActive(false);

        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rifle", true);
        UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.gameObject.SetActive(true);
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        // CurrentBoss NULLCHECK 임시 수정
        if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
            {
                EndState();
                return;
            }

        // The check comes before the timer step, so on the first update the timer is 0 and a
        // CastingTime of 0 fires immediately.
        if (currentTime >= castingTime && fire == false)
        {
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.SetFire(true);
            fire = true;
        }

        if (currentTime >= runTime)
        {
            EndState();
            return;
        }

        // Advanced after the checks; with RunTime 2, the state ends on the update after the sum
        // first reaches 2.
        currentTime += GameTimer.smoothDeltaTime;
    }

    public override void EndState()
    {
		// Also reached from BeginState's early exits, where slotIndex still holds 2.
		if (UnitControlManager.Instance.CurrentBoss != null)
		{
			UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rifle", false);
			UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.SetFire(false);
			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
    #endregion
}
