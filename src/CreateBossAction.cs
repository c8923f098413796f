/*
 * Provides the boss when the state begins: it reads the boss table row for bossIndex, reuses the
 * current boss if one exists or else creates one at level, parents it under the machine and stores
 * its mover under stateValueKey.
 */
using UnityEngine;
using static UnityEngine.DataTable;
using FSM;

// Class that makes Boss.
public class CreateBossAction : CustomAction
{
    public int bossIndex;
    public int level;

    public HashCodePair stateValueKey;
    public EnemyType enemyType;

    public override void BeginState()
    {
        base.BeginState();

        StageNode stageNode = StageManager.Instance.CurrentGroup.CurrentNode;

        ST_BOSS info = DataManager.Instance.GetBossTable(bossIndex);
        // A missing table row logs an error and stops, even when a boss already exists.
        if (info == null)
        {
            Debug.LogError("CreateEnemyAction - if (info == null)");
            return;
        }

        BaseUnit boss;
        
        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            boss = UnitControlManager.Instance.CurrentBoss;
        }
        else
        {
            boss = UnitManager.Instance.CreateBoss(info, level);
        }
        boss.transform.parent = parentState.parentGroup.parentMachine.transform;
        // The boss sits at local x -1000 relative to the machine transform, whether it was reused
        // or newly created.
        boss.transform.localPosition = new Vector3(-1000f, 0f, 0f);

        SetObjectValue(enemyType, stateValueKey.hashKey, boss.GetComponent<MovableObject>());
        
    }
}
