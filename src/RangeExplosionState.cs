/*
 * Area blast centered on an enemy unit: it deals a share of that unit's life to every other enemy
 * within the radius, then ends in the same call. The fraction comes from Arg1[0] and the radius
 * from Arg2[0].
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class RangeExplosionState : TSkillState<eSKILL>
{
    private BaseUnit unit;
    private float damageRate;
    private float radius;

    public RangeExplosionState()
    {
        m_eState = eSKILL.RANGE_EXPLOSION;
    }

    public override void BeginState()
    {
        base.BeginState();
        var skill = (ST_SKILL)m_arg[0];
        unit = (BaseUnit)m_arg[1];
        if (skill == null || unit == null)
        {
            EndState();
            return;
        }

        // maxLife stays 0 unless the unit is an enemy, which makes the damage 0.
        Enemy boss = null;
        int maxLife = 0;
        if(unit.unitType == eUnitType.ENEMY)
        {
            boss = unit as Enemy;
            maxLife = boss.GetGameInfo.life;
        }

        damageRate = skill.Arg1[0];
        radius = skill.Arg2[0];

        // Damage is a truncated fraction of the source's life: life 1000 with Arg1[0] of 0.15
        // gives 150.
        var damage = (int)(maxLife * damageRate);
        for (int i = 0; i < UnitControlManager.Instance.EnemyList.Count; ++i)
        {
            var enemy = System.Linq.Enumerable.ElementAt(UnitControlManager.Instance.EnemyList, i);
            // Null entries and the source enemy itself are skipped.
            if(enemy == null || boss == enemy)
            {
                continue;
            }

            var enemyPos = enemy.transform.position;
            var boosPos = boss.gameObject.transform.position;
            // z is zeroed on both points so distance is measured in the x-y plane only; an enemy
            // exactly at the radius is still hit.
            enemyPos.z = 0.0f;
            boosPos.z = 0.0f;

            if(radius < Vector3.Distance(boosPos, enemyPos))
            {
                continue;
            }
            enemy.HarmDamage(damage);

            enemyPos.z = 1000.0f;
        }

        EndState();
    }

    public override void EndState()
    {
        unit = null;

        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
