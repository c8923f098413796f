/*
 * On state start it runs the base step and returns when no stage manager instance exists.
 */
using UnityEngine;

using FSM;
 
public class EnemyEnableAIAction : CustomAction
{
	public HashCodePair key;
    public int bossIndex;
    public int enemyIndex;
    public bool enable;

	public override void BeginState ()
	{
		base.BeginState ();

		if (StageManager.Instance == null)
		{
			return;
		}
    }
}
