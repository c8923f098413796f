/*
 * When its state begins, this FSM action looks up a BigEnemy in the parent state machine by hash
 * key and pauses that enemy's path movement for `time`.
 */
using UnityEngine;
using FSM;

public class BigEnemyPathMovePauseControl : CustomAction
{
	public HashCodePair unitKey;
	public float time;

	// 얻어와서 조종할 애들.
	StateMachine machine;
	BigEnemy bigEnemy = null;

	public override void BeginState()
	{
		base.BeginState();

		machine = parentState.parentGroup.parentMachine;

		if( unitKey.hashKey != 0 )
			bigEnemy = machine.GetMonoValue(unitKey.hashKey) as BigEnemy;

		if( bigEnemy == null )
			return;

		bigEnemy.SetPathMovePause( time );
	}
}
