/*
 * Spawns copies of an enemy from its table index around a given origin, each with a fraction of
 * the table life, and ends in the same call. Arguments arrive as skill, enemy index, origin
 * position and sizeX, in that order.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class SelfCopyState : TSkillState<eSKILL>
{
    private int index;

    private int copyCount = 0;
    private float lifeRate;
    private float sizeX = 0.0f;
    Vector3 orignPos = Vector3.zero;

    public SelfCopyState()
    {
        m_eState = eSKILL.SELF_COPY;
    }

    public override void BeginState()
    {
        base.BeginState();

        var skill = (ST_SKILL)m_arg[0];
        index = (int)m_arg[1];
        orignPos = (Vector3)m_arg[2];
        sizeX = (float)m_arg[3];

        // Arg1[0] gives the number of copies and Arg1[1] the life fraction; index 0 spawns none.
        copyCount = (int)skill.Arg1[0];
        lifeRate = skill.Arg1[1];
        if (skill == null || index == 0)
        {
            EndState();
            return;
        }

        for (int i = 0; i < copyCount; ++i)
        {
            var enemyData = DataManager.Instance.GetEnemyTable(index);
            // SkillIndex is cleared on the table data before each copy is created.
            enemyData.SkillIndex = 0;
            var enemy = UnitManager.Instance.CreateEnemy(enemyData, eUnitType.ENEMY, 1);
            if (enemy == null)
            {
                continue;
            }

            // Life is the first table life times the rate: 400 with 0.5 gives 200.
            enemy.GetGameInfo.life = (int)(enemyData.Life[0]* lifeRate);

            float positionX = orignPos.x;
            
            // Even counts alternate left and right: with origin x 10 and sizeX 3, copy 0 goes to 8
            // and copy 1 to 14. Odd counts cycle left, center, right: 9, 10, 15; with 5 copies the
            // fourth and fifth reuse the first two spots.
            if(copyCount %2 == 0)
            {
                if (i % 2 == 0)
                {
                    positionX -= sizeX - 1.0f; 
                }
                else
                {
                    positionX += sizeX + 1.0f ;
                }
            }
            else
            {
                if (i % 3 == 0)
                {
                    positionX -= sizeX - 2.0f;
                }
                else if (i % 3 == 1)
                {
                    positionX = orignPos.x;
                }
                else if (i % 3 == 2)
                {
                    positionX +=  sizeX +2.0f ;
                }
            }

            Vector3 spawnPos = orignPos;
            spawnPos.x = positionX;
            // Copies are placed at z 1000 regardless of the origin's z.
            spawnPos.z = 1000.0f;

            enemy.transform.position = spawnPos;
            enemy.Show(true);
            enemy.SetFire(true);
        }

        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
