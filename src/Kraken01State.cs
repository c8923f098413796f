/*
 * Boss skill that sets LegAttack1 on every boss part's animator and keeps firing off while the
 * casting time counts down. It then turns firing on for each part that has a weapon until the run
 * time passes. EndState clears the animation flag, reports UseSkillend and turns firing off on all
 * parts.
 */
using UnityEngine;

public class Kraken01State : TSkillState<eSKILL> {
	UnityEngine.DataTable.ST_SKILL skill = new UnityEngine.DataTable.ST_SKILL();
	private float castingTime;
	private float runTime;
	private float currentTime;

	private bool bFire;

	public Kraken01State() {
		m_eState = eSKILL.KRAKEN01;
	}

	public override void BeginState() {
		base.BeginState();

		if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.enemyPart == null) {
			EndState();
			return;
		}

		skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		castingTime = skill.CastingTime;
		runTime = skill.RunTime;
		currentTime = 0.0f;

		for (int index = 0; index < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; ++index) {
			if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy == null)
			{
				continue;
			}
			UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.unitObject.SetBool("LegAttack1", true);
		}

		// Firing is explicitly held off for the whole casting countdown.
		Fire(false);
	}

	private void Fire(bool fire) {
		if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.enemyPart != null) {
			for (int index = 0; index < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; ++index) {
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy == null) {
					continue;
				}
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.GetWeapon == null) {
					continue;
				}
				UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.SetFire(fire);
			}
		}
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {
			EndState();
			return;
		}

		// castingTime is counted down on its own clock; firing switches on only on the frame it
		// crosses zero, then it is pinned to 0 so this branch never repeats.
		if (castingTime > 0.0f) {
			castingTime -= GameTimer.smoothDeltaTime;
			if (castingTime <= 0.0f) {
				castingTime = 0.0f;
				bFire = true;
				Fire(true);
			}
		}

		// Both clocks start at the beginning of the state, so run time includes casting time:
		// casting 1 s with run 3 s gives about 2 s of fire.
		if (currentTime >= runTime) {
			EndState();
			return;
		}

		currentTime += GameTimer.smoothDeltaTime;
	}

	public override void EndState() {
		if (UnitControlManager.Instance.CurrentBoss != null) {
			// The null check sits in the loop condition because EndState can run from BeginState
			// when the part list is missing.
			for (int index = 0; UnitControlManager.Instance.CurrentBoss.enemyPart != null && index < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; ++index) {
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy == null) {
					continue;
				}

				UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.unitObject.SetBool("LegAttack1", false);
			}
			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}

		Fire(false);

		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
