/*
 * Runs trigger-type buffs on a unit, reading thresholds from the enemy's current skill row and
 * casting follow-up skills looked up by index in the skill table. CheckBuff tests the unit's buff
 * list for the suicide, split and shield triggers in that order, and each matching one is handled
 * on the same call. Split and shield remove their own trigger buff before casting, so each fires
 * at most once per unit. The suicide trigger advances through three life thresholds using the
 * splitStep counter, which belongs to this BuffState instance.
 */
using UnityEngine;
using static UnityEngine.DataTable;
using System.Collections.Generic;

public class BuffState{
	
	/// <summary>
	/// Stage of the suicide sequence: 0 before the first threshold, 1 and 2 after each casting
	/// stage. It returns to 0 once the explosion stage runs.
	/// </summary>
	private int splitStep = 0;
	
	public void CheckBuff(BaseUnit unit)
	{
		if(unit.BuffType == null)
		{
			return;
		}
		if(unit.BuffType.Count == 0)
		{
			return;
		}
		if(unit.BuffType.Contains(eSKILL.TRIGGER_SUICIDE))
		{
			Seucide(unit);
		}
		
		if(unit.BuffType.Contains(eSKILL.TRIGGER_SPLIT))
		{
			Split(unit);
		}
		
		if(unit.BuffType.Contains(eSKILL.TRIGGER_SHIELD))
		{
			Shield(unit);
		}
	}
	
	/// <summary>
	/// Loads the skill row with this index, prepares it on the unit, and casts it with the unit as
	/// its own target. A missing row is skipped silently.
	/// </summary>
	private void UseSkillByBuff(BaseUnit unit, int index)
	{
		ST_SKILL skill = DataManager.Instance.GetSkillTable(index);
		if(skill != null)
		{
			unit.InitSkill(skill);
			unit.UseSkill((eSKILL)skill.SkillState, skill, unit);
		}
	}
	
	/// <summary>
	/// Thresholds are fractions of the level's maximum life taken from Arg1. With max life 1000 and
	/// Arg1 {0.7, 0.4, 0.1}, life ≤700 casts the Arg2 skill, ≤400 casts it again, and ≤100
	/// explodes. Because of the else-if chain, one call advances at most one stage. Units that are
	/// not enemies have no skill and return.
	/// </summary>
	private void Seucide(BaseUnit unit)
	{
		if(unit == null)
		{
			return;
		}
		Enemy enemy = null;
		int life = 0;
		ST_SKILL skill = null;
		if(unit.unitType == eUnitType.ENEMY)
		{
			enemy = (unit as Enemy);
			life = enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1];
			skill = enemy.Skill;
		}
		if(skill == null)
		{
			return;
		}
		// Level is 1-based, so the Life table is read at level - 1.
		if(unit.GetGameInfo.life <= life * skill.Arg1[0] && splitStep == 0)
		{
			UseSkillByBuff(unit, (int)skill.Arg2[0]);
			splitStep = 1;
		}
		else if(unit.GetGameInfo.life <= life * skill.Arg1[1] && splitStep == 1)
		{
			UseSkillByBuff(unit, (int)skill.Arg2[0]);
			splitStep = 2;
		}
		else if(unit.GetGameInfo.life <= life * skill.Arg1[2] && splitStep == 2)
		{
			// The explosion stage reads its own skill row through Arg3[0]. It takes that row's
			// Arg1[0] as a fraction of max life for the damage amount and its Arg2[0] as the
			// reach.
			ST_SKILL suicideSkill = DataManager.Instance.GetSkillTable((int)skill.Arg3[0]);
			if(suicideSkill != null)
			{
				// The trigger buff is removed first, so the explosion happens only once.
				unit.RemoveBuff(eSKILL.TRIGGER_SUICIDE);
				float radius = suicideSkill.Arg1[0];
				float damage = suicideSkill.Arg2[0];
				// Damage dealt to each neighbour is max life times the fraction. For example, 1000
				// * 0.3 gives 300, truncated to an int.
				int r = (int)(life * radius);
				if(UnitControlManager.Instance.EnemyList != null && UnitControlManager.Instance.EnemyList.Count > 0)
				{
					// Targets are gathered first and damaged afterwards, outside the loop over the
					// manager's enemy list.
					LinkedList<Enemy> enemyList = new LinkedList<Enemy>();
					foreach(Enemy d in UnitControlManager.Instance.EnemyList)
					{
						if(d == null)
						{	
							continue;
						}
						if(enemy == d)
						{
							continue;
						}
						Vector3 a = d.transform.position;
						Vector3 b = enemy.gameObject.transform.position;
						// Depth is zeroed so only the flat x/y distance is compared.
						a.z = 0;
						b.z = 0;
						if(damage < Vector3.Distance(b, a))
						{
							continue;
						}
						enemyList.AddFirst(d);
						a.z = 1000;
					}
					if(enemyList.Count > 0)
					{
						foreach(Enemy d2 in enemyList)
						{
							if(d2 == null)
							{	
								continue;
							}
							d2.HarmDamage((int)(r));
						}
					}
				}
			}
			splitStep = 0;
		}
	}
	
	/// <summary>
	/// Runs only once the unit's life has reached zero or below. It then removes the split trigger
	/// and immediately casts the skill named by Arg1[0] at the enemy's position, passing its enemy
	/// index and collider width.
	/// </summary>
	private void Split(BaseUnit unit)
	{
		if(unit == null)
		{
			return;
		}
		if(unit.GetGameInfo.life > 0)
		{
			return;
		}
		if(unit.unitType == eUnitType.ENEMY)
		{
			Enemy enemy = unit as Enemy;
			ST_SKILL skill = enemy.Skill;
			if(skill == null)
			{
				return;
			}

			unit.RemoveBuff(eSKILL.TRIGGER_SPLIT);
			ST_SKILL spaliedSkill = DataManager.Instance.GetSkillTable((int)skill.Arg1[0]);
			if(spaliedSkill != null)
			{
				unit.InitSkill(spaliedSkill);
				unit.UseSkillImmediate((eSKILL)spaliedSkill.SkillState, spaliedSkill, enemy.EnemyInfo.Index, enemy.transform.position, enemy.collider.bounds.size.x);
			}
			
		}
	}
	
	/// <summary>
	/// When life drops to or below max life times Arg1[0], swaps the trigger buff for a MAKE_SHIELD
	/// buff and casts the Arg2[0] skill. Inactive units are ignored.
	/// </summary>
	private void Shield(BaseUnit unit)
	{
		if(unit == null)
		{
			return;
		}
		if(unit.gameObject.activeSelf == false)
		{
			return;
		}
		int life = 0;
		ST_SKILL skill = null;
		if(unit.unitType == eUnitType.ENEMY)
		{
			Enemy enemy = (unit as Enemy);
			life = enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1];
			skill = enemy.Skill;
		}
		
		if(skill == null)
		{
			return;
		}
		
		if(unit.GetGameInfo.life <= life * skill.Arg1[0])
		{
			unit.RemoveBuff(eSKILL.TRIGGER_SHIELD);
			unit.AddBuff(eSKILL.MAKE_SHIELD);
			UseSkillByBuff(unit, (int)skill.Arg2[0]);
		}
	}
	
}
