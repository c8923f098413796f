/*
 * Adds the score amount from the skill's first argument once, then ends inside BeginState.
 */
using UnityEngine;


public class ScoreState : TSkillState<eSKILL>
{
	int score;
	
	public ScoreState() : base() {
		m_eState = eSKILL.SCORE;
	}
	
	public override void BeginState() {
		base.BeginState();
		
		// Without a manager or a main character the skill ends without reading its arguments or
		// changing the score.
		if (UnitControlManager.Instance == null) {
			EndState();
			return;
		}
		
		if (UnitControlManager.Instance.MainCharacter == null) {
			EndState();
			return;
		}
		
		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		score = (int)skill.Arg1[0];
		
		UnitControlManager.Instance.SetScore(score);
		
		EndState();
	}
	
	public override void EndState() {
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
