/*
 * Runs one timed boss skill. BeginState reads casting and run times from the skill record passed
 * as the first argument. PostUpdateState advances a timer each frame, switches the boss's skill
 * weapons on once the casting time is reached and ends the state at the run time. EndState
 * switches those weapons off, reports the skill's end to the boss and removes the state from its
 * caller, so the early exits in BeginState go through the same cleanup.
 */
using UnityEngine;

public class H280_01State : TSkillState<eSKILL>
{
    #region MemberVariable
    /// <summary>
    /// Skill record cast from m_arg[0]; a null value makes BeginState end at once.
    /// </summary>
    private UnityEngine.DataTable.ST_SKILL skill;
    private float castingTime;

    private float runTime;
    private float currentTime;

    /// <summary>
    /// Set once the weapons have been switched on, so Fire(true) runs only once per activation.
    /// </summary>
    private bool fire;
	#endregion

	#region Property
	#endregion

	#region Base
	public H280_01State()
	{
        m_eState = eSKILL.H280_01;
	}

	public override void BeginState()
	{
		base.BeginState();

		skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

		// Ends at once when there is no skill, no boss or the boss has no life left; EndState then
		// still calls Fire(false), whose own checks return early in those cases.
		if (skill == null || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
			EndState();
			return;

		}

        castingTime = skill.CastingTime;
        runTime = skill.RunTime;

		currentTime = 0.0f;
		fire        = false;

        if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo == null)
        {
            EndState();
            return;
        }
	}

    /// <summary>
    /// Sets the missile animation flag and the Equiped flag for each of slots 0 to 3 that exists,
    /// holds a weapon and is marked as a skill weapon; slots beyond the array length are skipped,
    /// so an array shorter than four is tolerated.
    /// </summary>
    private void Fire(bool fire)
    {
        if (UnitControlManager.Instance.CurrentBoss == null)
            return;

        if (UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
            return;

        if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo == null)
            return;

        for (int i = 0; i < 4; ++i)
        {
            if (i >= UnitControlManager.Instance.CurrentBoss.bossWeaponInfo.Length)
                continue;

            if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[i].weapon == null)
                continue;

            if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[i].isSkill == false)
                continue;
            
            // 히든보스H280 미사일 모션 하드코딩
            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("MissileFire", fire);

            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[i].weapon.Equiped = fire;

		}
    }

	public override void PostUpdateState()
	{
        base.PostUpdateState();

		// CurrentBoss NULLCHECK 임시 수정
		if (UnitControlManager.Instance.CurrentBoss != null)
			if (UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
			{
				EndState();
				return;
			}

		currentTime += GameTimer.smoothDeltaTime;

		// Example: with CastingTime 1.5 and RunTime 5, the weapons turn on in the first frame
		// where the timer reaches 1.5, and the state ends once it reaches 5.
		if (currentTime >= castingTime && fire == false)
        {
            Fire(true);

			fire = true;
        }

		if (currentTime >= runTime)
        {
			EndState();
			return;
        }
	}

	public override void EndState()
	{
        Fire(false);

		if (UnitControlManager.Instance.CurrentBoss != null)
			UnitControlManager.Instance.CurrentBoss.UseSkillend();

		base.EndState();

		m_caller.RemoveState(m_eState);
	}
	#endregion

	#region Call Function
	#endregion
}
