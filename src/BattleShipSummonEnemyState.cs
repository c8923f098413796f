using UnityEngine;

/// <summary>
/// Shared by the battleship's summon skills: the deck at slotIndex opens and, after the casting
/// time, launches Arg1[1] summoned enemies of enemy table index Arg1[0] in a row from the deck.
/// </summary>
public class BattleShipSummonEnemyState : BattleShipReadyState
{
    private const float SPACING = 40f;

    public BattleShipSummonEnemyState(eSKILL state, int slot) : base(state, slot)
    {
    }

    protected override void OnFire()
    {
        DataTable.ST_ENEMY enemyInfo = DataManager.Instance.GetEnemyTable((int)tbSkill.Arg1[0]);
        int count = (int)tbSkill.Arg1[1];
        Transform slot = boss.bossWeaponInfo[slotIndex].slot;
        if (enemyInfo == null || slot == null)
            return;

        for (int i = 0; i < count; ++i)
        {
            Enemy enemy = UnitManager.Instance.CreateEnemy(enemyInfo, eUnitType.ENEMY_SUMMON, 1);
            if (enemy == null)
                continue;

            Vector3 pos = slot.position;
            pos.x += (i - (count - 1) * 0.5f) * SPACING;
            pos.z = 1000f;

            enemy.transform.position = pos;
            enemy.Show(true);
            enemy.SetFire(true);
        }
    }
}
