/*
 * When its state begins, this FSM action pauses the current boss's path movement for `time`. It
 * skips quietly if the manager or the boss is missing.
 */
using UnityEngine;
using FSM;

public class BossPathMovePauseControl : CustomAction
{
	public float time;

	public override void BeginState()
	{
		base.BeginState();

		if( UnitControlManager.Instance == null ) return;
		if( UnitControlManager.Instance.CurrentBoss == null ) return;

		UnitControlManager.Instance.CurrentBoss.SetPathMovePause( time );
	}
}
