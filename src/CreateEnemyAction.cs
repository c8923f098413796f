/*
 * Spawns one enemy when the state begins. It takes the row from the regular or the big enemy
 * table, as isBigEnemy selects, then parents the enemy to the machine, registers it with the
 * current stage node and stores its mover under stateValueKey.
 */
using UnityEngine;
using static UnityEngine.DataTable;
using LitJson;
using FSM;

// Class that makes Enemy.
public class CreateEnemyAction : CustomAction
{
    public int enemyIndex;
    public int level;

    public HashCodePair stateValueKey;
    public EnemyType enemyType;
    public bool isBigEnemy;

    public override void BeginState()
    {
        base.BeginState();

        StageNode stageNode = StageManager.Instance.CurrentGroup.CurrentNode;

        BaseUnit newEnemy = null;

        // enemyIndex is looked up in the table chosen here, so the same index names a different
        // row in each table.
        if (isBigEnemy == false)
        {
            ST_ENEMY info = DataManager.Instance.GetEnemyTable(enemyIndex);
            if (info == null)
            {
                Debug.LogError("CreateEnemyAction - if (info == null)");
                return;
            }

            newEnemy = UnitManager.Instance.CreateEnemy(info, eUnitType.ENEMY, level);
        }
        else
        {
            ST_BIG_ENEMY info = DataManager.Instance.GetBigEnemyTable(enemyIndex);
            if (info == null)
            {
                Debug.LogError("CreateEnemyAction - if (info == null)");
                return;
            }

            newEnemy = UnitManager.Instance.CreateBigEnemy(info, level);
        }

        // If creation returned null, nothing is registered and the node's created count does not
        // grow.
        if (newEnemy != null)
        {
            newEnemy.transform.parent = parentState.parentGroup.parentMachine.transform;
            newEnemy.transform.localPosition = new Vector3(-200f, 0f, 0f);

            // The same key is used to register the enemy with the stage node and to store its
            // mover in the slot below.
            StageManager.Instance.CurrentGroup.CurrentNode.AddEnemy(parentState.parentGroup, newEnemy, stateValueKey.hashKey);

            SetObjectValue(enemyType, stateValueKey.hashKey, newEnemy.GetComponent<MovableObject>());
            stageNode.CreatedEnemyCount++;
        }
    }
}
