/*
 * Runs a timed cannon attack on the boss. BeginState loads casting, run and fire-stop times from
 * the skill record and triggers the "Cannon3" animation. Each frame, PostUpdateState advances a
 * timer: at 1 second it hides parts 0 to 3 and shows the cannon part in slot 4 with firing off, at
 * the casting time it starts firing, from the fire-stop time it turns firing off, and at the run
 * time it ends. EndState hides the cannon part, reactivates part 0 and reports the skill's end.
 */
using UnityEngine;

public class HE280R_Cannon3State : TSkillState<eSKILL>
{
    #region MemberVariable
    private float currentTime;

    private float castingTime;
    private float runTime;
    /// <summary>
    /// Read from the first Arg1 entry of the skill record.
    /// </summary>
    private float fireStopTime;

    private bool fire;
    /// <summary>
    /// Makes the 1 second part swap run once.
    /// </summary>
    private bool cannonReady;

    private int slotIndex01;
    private int slotIndex02 = 4;
    #endregion

    #region Property
    #endregion

    #region Base
    public HE280R_Cannon3State()
    {
        m_eState = eSKILL.HE280R_CANNON3;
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

        // 스킬정보 로딩
        castingTime = skillInfo.CastingTime;
        runTime = skillInfo.RunTime;
        fireStopTime = skillInfo.Arg1[0];

        currentTime = 0.0f;
		fire        = false;

        cannonReady = false;

        // slotIndex01 is the part reactivated on exit; slotIndex02 is the cannon part.
        slotIndex01 = 0;
        slotIndex02 = 4;

        // 애니메이션 활성화
        UnitControlManager.Instance.CurrentBoss.unitObject.SetTrigger("Cannon3");
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

		// CurrentBoss NULLCHECK 임시 수정
		if (UnitControlManager.Instance.CurrentBoss == null
			|| UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
			{
				EndState();
				return;
			}

		currentTime += GameTimer.smoothDeltaTime;

        // Example: CastingTime 2, Arg1[0] 4 and RunTime 6 give the part swap at 1 s, firing from 2
        // s, firing off from 4 s and the end at 6 s.
        if (currentTime >= 1.0f && cannonReady == false)
        {
            for (int i = 0; i < 4; i++)
                UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.SetActive(false);
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex02].enemy.gameObject.SetActive(true);
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex02].enemy.SetFire(false);

            cannonReady = true;
        }

        if (currentTime >= castingTime && fire == false)
        {
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex02].enemy.SetFire(true);
            fire = true;
        }

        // fire stays true, so SetFire(false) is sent again on every frame after the stop time
        // until the state ends.
        if (currentTime >= fireStopTime && fire == true)
        {
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex02].enemy.SetFire(false);
        }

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
            // Of the parts hidden at the 1 second mark, only part 0 is reactivated here.
            UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex02].enemy.Show(false);
			UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex01].enemy.gameObject.SetActive(true);
			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
    #endregion
}
