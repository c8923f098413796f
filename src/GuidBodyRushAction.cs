/*
 * Makes the enemy in the group slot use the GUID_BODY_RUSH skill, passing the enemy, start delay,
 * move time, the dash speed for its level and the rotation speed.
 */
using UnityEngine;

using System;
using FSM;
 
public class GuidBodyRushAction : CustomAction
{
	private readonly eSKILL skill = eSKILL.GUID_BODY_RUSH;

	public HashCodePair enemySlot;
    public float moveTime = 4f;
    public float startDelay;
	public float rotationSpeed = 3f;
	
	public override void BeginState ()
	{			
		MovableObject enemy = GetObjectValue(EnemyType.GROUP, enemySlot.hashKey) as MovableObject;

		if (enemy == null)
		{
			return;
		}

        Enemy enemyClass = enemy.GetComponent<Enemy>();
        // The level minus one indexes DashSpeed, so level 1 reads entry 0; a list with no entry
        // for that index logs an error.
        int level = enemyClass.GetGameInfo.level - 1;

        if (enemyClass.EnemyInfo.DashSpeed.Count <= level)
        {
            Debug.LogError("  if( enemy.EnemyInfo.DashSpeed.Count <= level )");
        }
        enemyClass.UseSkill(skill, new object[] { enemyClass, startDelay, moveTime, enemyClass.EnemyInfo.DashSpeed[level], rotationSpeed });
    }
}
