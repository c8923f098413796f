/*
 * Runs a boss skill that plays the "Wave" animation and fires weapon slots 4 and 5 once a run-up
 * time has passed. BeginState reads casting time, run time and fire speed from the skill data,
 * sets the flag, unequips both slots and gives them the fire speed. PostUpdateState accumulates
 * smoothed time, equips the slots at RunTime and ends at CastingTime or when the boss is missing
 * or dead. EndState clears the flag, unequips the slots, calls UseSkillend and removes the state
 * from its caller.
 */
using UnityEngine;
using System.Xml.Serialization;
using static UnityEngine.DataTable;

public class GiantMantis_03State : TSkillState<eSKILL>
{
	float castingTime;
	float currentTime;
	float attackSpeed;
	float runTime;
	
	int slotIndex01 = 4;
	int slotIndex02 = 5;
	
	public GiantMantis_03State() : base() { m_eState = eSKILL.GIANTMANTIS_03; }
	
	public override void BeginState() 
	{
		base.BeginState();
		
		ST_SKILL stSkill = m_arg[0] as ST_SKILL;
		
		if(stSkill == null || UnitControlManager.Instance.CurrentBoss == null) {EndState();return;}
		
		if(UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {EndState(); return;}
		
		castingTime = stSkill.CastingTime;
		runTime = stSkill.RunTime;
		// Both slots take the single value in Arg1[0] as their fire speed.
		attackSpeed = stSkill.Arg1[0];
		currentTime = 0.0f;

		slotIndex01 = 4;
		slotIndex02 = 5;

		UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(("Wave"), true);
		
		// The slots stay unequipped until RunTime, so the animation can play before any shot.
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
		
		// For example, RunTime 0.5 and CastingTime 2.5 give two seconds of fire. Equip is set
		// again on every frame after the threshold.
		if(currentTime >= runTime)
		{
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = true;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = true;
		}
		
		// This check comes after the equip step, so on the final frame the slots are equipped and
		// then unequipped by EndState.
		if(currentTime >= castingTime)
		{
			EndState();
			return;
		}		
	}
	
	public override void EndState() 
	{
		// EndState is reachable before BeginState has confirmed a boss, so the boss is checked for
		// null first.
		if(UnitControlManager.Instance.CurrentBoss != null)
		{
			UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(("Wave"), false);
			
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
			UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;
			
			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}
		
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
