/*
 * Makes the unit whose mover is stored under enemyKey in the parent group disappear when the state
 * begins; an empty slot does nothing.
 */
using UnityEngine;

using FSM;
 
public class EnemyDestroy : CustomAction
{
    public HashCodePair enemyKey;
	
	public override void BeginState ()
	{
		base.BeginState ();

        MovableObject enemyMover = (MovableObject)(parentState.parentGroup.GetObjectValue(enemyKey.hashKey));

        if (enemyMover == null)
        {
            return;
        }

        BaseUnit enemy = enemyMover.GetComponent<BaseUnit>();
        enemy.CallDisAppear();
	}
}
