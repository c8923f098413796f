/*
 * Runs a timed boss skill that fires the boss's weapon slots 0 and 1. BeginState checks the skill
 * data and the current boss, sets the "Rifle" animator flag, unequips both slots and gives them
 * the skill's fire speed. Each PostUpdateState call adds smoothed frame time, equips both slots
 * once 0.05 seconds have passed, and ends the skill when the casting time is reached or the boss
 * is gone or dead. EndState undoes the flag and equip state, reports the skill's end through
 * UseSkillend and removes the state from its caller.
 */
using UnityEngine;
using System.Xml.Serialization;
using static UnityEngine.DataTable;

public class GiantMantis_01State : TSkillState<eSKILL>
{
	float castingTime;
	float currentTime;
	float attackSpeed;

	int slotIndex01 = 0;
	int slotIndex02 = 1;

	public GiantMantis_01State() : base() { m_eState = eSKILL.GIANTMANTIS_01; }

	public override void BeginState() 
	{
		base.BeginState();
		
		ST_SKILL stSkill = m_arg[0] as ST_SKILL;
		
		if(stSkill == null || UnitControlManager.Instance.CurrentBoss == null) {EndState(); return;}
		
		if(UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {EndState(); return;}
		
		castingTime = stSkill.CastingTime;
		// Only Arg1[0] is read; both slots share this one fire speed.
		attackSpeed = stSkill.Arg1[0];

		currentTime = 0.0f;

		slotIndex01 = 0;
		slotIndex02 = 1;

		UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(("Rifle"), true);

		// Unequipping here keeps the slots from firing before the short delay in PostUpdateState.
		UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
		UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

		UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.WeaponInfo.fireSpeed = attackSpeed;
		UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.WeaponInfo.fireSpeed = attackSpeed;
	}
	
	public override void PostUpdateState() 
	{
		base.PostUpdateState();

		if(UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
		{
			EndState();
			return;
		}

		currentTime += GameTimer.smoothDeltaTime;

		// Equip is set again on every later frame; at 60 frames per second (about 0.0167 s each),
		// the threshold is crossed around the third frame.
		if(currentTime >= 0.05f)
		{
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = true;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = true;
		}
		
		// With a casting time of 2.0, the slots fire from about 0.05 s until 2.0 s, when EndState
		// unequips them.
		if(currentTime >= castingTime)
		{
			EndState();
			return;
		}		
	}
	
	public override void EndState() 
	{
		
		// EndState also runs from BeginState's early exits, where the boss can be null, so every
		// boss access sits behind this check.
		if(UnitControlManager.Instance.CurrentBoss != null)
		{
			UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(("Rifle"), false);

			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}
				
		base.EndState();
		// Removal from the caller comes after base.EndState.
		m_caller.RemoveState(m_eState);
	}
}
