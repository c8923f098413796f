/*
 * Skill state that sinks a unit downward every frame at a per-level speed, while the unit is
 * active, until it falls below y = -200. At that point it removes the BODY_RUSH buff and forces
 * the unit's time-limit death.
 */
using UnityEngine;

public class BodyRushState : TSkillState<eSKILL> {
	private BaseUnit unit;
	private float moveSpeed;
	private Vector3 enemyPos = Vector3.zero;
	private float valueY;
	private float dir = -1;
	private bool move = true;

	public BodyRushState() {
		m_eState = eSKILL.BODY_RUSH;
	}

	public override void BeginState() {
		base.BeginState();

		UnityEngine.DataTable.ST_SKILL skillData = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		unit = (BaseUnit)m_arg[1];

		if (skillData == null || unit == null) {
			EndState();
			return;
		}

		// Arg1 is indexed by level minus one, so level 1 reads Arg1[0].
		moveSpeed = skillData.Arg1[unit.GetGameInfo.level - 1];
		unit.AddBuff(eSKILL.BODY_RUSH);

		enemyPos = unit.transform.position;
		dir = -1;
		valueY = 0.0f;
		move = true;
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (move && unit != null && unit.gameObject.activeSelf) {
			if (unit.transform.position.y >= -200) {
				enemyPos = unit.transform.position;
				// dir is -1, so a speed of 100 with a 0.02 s frame moves the unit down by 2.
				valueY = dir * GameTimer.smoothDeltaTime * moveSpeed;
				enemyPos.y += valueY;

				unit.transform.position = enemyPos;
			}
			else {
				unit.RemoveBuff(eSKILL.BODY_RUSH);
				unit.ForceDieByTimeLimit();
				// With unit cleared and move false, the next frame takes the else branch and ends
				// the state.
				unit = null;
				move = false;
				return;
			}
		}
		else {
			EndState();
		}
	}

	public override void EndState() {
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
