/*
 * Shows or hides the unit in the given slot, trying the Enemy component first, then BigEnemy, then
 * Boss, so each unit is toggled through the first of these it has.
 */
using UnityEngine;

using FSM;
 
public class EnemyEnableAction : CustomAction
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
        if (enemyClass != null)
        {
            enemyClass.Show(enable);
        }
        else
        {
            BigEnemy enemyBigClass = enemy.GetComponent<BigEnemy>();

            if (enemyBigClass != null)
            {
                enemyBigClass.Show(enable);
            }
            else
            {
                // A mover that has neither of the first two components is expected to carry a
                // Boss.
                Boss bossClass = enemy.GetComponent<Boss>();
                bossClass.Show(enable);
            }
        }
	}
}
