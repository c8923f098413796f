/*
 * Heals the player once by a fraction of the in-game maximum life, with the fraction read from the
 * skill's first argument, and ends inside BeginState.
 */
using UnityEngine;

public class FuelRecoverState : TSkillState<eSKILL>
{
	private float recoverRate;
	private int recoverLife;
	
	public FuelRecoverState() : base() {
		m_eState = eSKILL.FUEL_RECOVER;
	}
	
	public override void BeginState() {
		base.BeginState();
		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		recoverRate = skill.Arg1[0];
		// The cast truncates toward zero: a rate of 0.25 with a maximum life of 10 heals 2.
		recoverLife = (int)(DataManager.Instance.GetInGameData.maxLife * recoverRate);

		UnitControlManager.Instance.RecoverLife(recoverLife);

		EndState();
	}
	
	public override void EndState() {
		recoverLife = 0;
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
