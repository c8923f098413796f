/*
 * Adds the whole-number coin amount from the skill's first argument through SetCoin once, then
 * ends inside BeginState.
 */
using UnityEngine;

public class OneCoinState : TSkillState<eSKILL>
{
	int increaseCoin;
	
	public OneCoinState() : base() {
		m_eState = eSKILL.COIN_1;
	}
	
	public override void BeginState() {
		base.BeginState();
		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		increaseCoin = (int)skill.Arg1[0];
		UnitControlManager.Instance.SetCoin(increaseCoin);
		
		EndState();
	}
	
	public override void EndState() {
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
