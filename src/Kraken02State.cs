/*
 * Boss skill that raises the animator bool of each skill weapon on the current boss. Once the
 * casting time runs out it equips those weapons, and their fire speed ends up as Arg1[0]. After
 * the run time it unequips them and lowers the bools. Only bossWeaponInfo entries that have a
 * non-empty animName, a weapon and isSkill set take part, and SetAttack and SetAtkAnim apply the
 * same filter.
 */
using UnityEngine;

public class Kraken02State : TSkillState<eSKILL> {
	private float castingTime;
	private float runTime;
	private float currentTime;
	private float attackSpeed;

	public Kraken02State() {
		m_eState = eSKILL.KRAKEN02;
	}

	public override void BeginState() {
		base.BeginState();

		// An empty or missing weapon list ends the skill before skill data is read.
		if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.bossWeaponInfo == null || UnitControlManager.Instance.CurrentBoss.bossWeaponInfo.Length <= 0) {
			EndState();
			return;
		}

		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		castingTime = skill.CastingTime;
		runTime = skill.RunTime;
		attackSpeed = skill.Arg1[0];
		currentTime = 0.0f;

		SetAtkAnim(true);
	}

	private void SetAttack(bool fire) {
		for (int index = 0; index < UnitControlManager.Instance.CurrentBoss.bossWeaponInfo.Length; ++index) {
			if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].animName == string.Empty)
			{
				continue;
			}
			if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].weapon == null)
			{
				continue;
			}
			if (!UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].isSkill)
			{
				continue;
			}

			// fireSpeed is held at 0.001 while Equiped changes and is set to attackSpeed right
			// after, so every matching weapon leaves this loop at the skill's speed.
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].weapon.WeaponInfo.fireSpeed = 0.001f;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].weapon.Equiped = fire;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].weapon.WeaponInfo.fireSpeed = attackSpeed;
		}
	}

	private void SetAtkAnim(bool start) {
		string prevAnim = string.Empty;

		for (int index = 0; index < UnitControlManager.Instance.CurrentBoss.bossWeaponInfo.Length; ++index) {
			if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].animName == string.Empty)
			{
				continue;
			}
			if (UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].weapon == null)
			{
				continue;
			}
			if (!UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].isSkill)
			{
				continue;
			}
			// Compares only with the previous matching entry, so neighbouring entries that share
			// an animation name set the bool once.
			if (prevAnim != UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].animName) {
				prevAnim = UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[index].animName;
				UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(prevAnim, start);
			}
		}
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {
			EndState();
			return;
		}

		// The casting countdown is separate from currentTime; weapons turn on only on the frame it
		// reaches zero.
		if (castingTime > 0.0f) {
			castingTime -= GameTimer.smoothDeltaTime;
			if (castingTime <= 0.0f) {
				castingTime = 0.0f;
				SetAttack(true);
			}
		}

		if (currentTime >= runTime) {
			EndState();
			return;
		}

		currentTime += GameTimer.smoothDeltaTime;
	}

	public override void EndState() {
		// Needed because EndState also runs from BeginState when the boss or its weapon list is
		// missing.
		if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.bossWeaponInfo != null) {
			SetAttack(false);
			SetAtkAnim(false);
		}

		if (UnitControlManager.Instance.CurrentBoss != null) {
			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}

		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
