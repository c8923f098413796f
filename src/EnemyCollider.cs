/*
 * Turns the collider of the enemy in the given slot on or off when the state begins; an empty
 * slot, or a mover without an Enemy component, is left alone.
 */
using UnityEngine;

using FSM;
 
public class EnemyCollider : CustomAction
{
    public EnemyType enemyType;
    public HashCodePair enemySlot;
    public bool enable;        
	
	public override void BeginState ()
	{
		base.BeginState ();

		MovableObject enemy = GetObjectValue(enemyType, enemySlot.hashKey) as MovableObject;

		if (enemy == null)
		{
			return;
		}

        Enemy enemyClass = enemy.GetComponent<Enemy>();
        if (enemyClass == null)
        {
            return;
        }

        enemyClass.SetEnableCollider(enable);            
	}
}
