/// <summary>
/// BATTLESHIP_SUMMONENEMY_01: summoned enemies launch from the middle deck (weapon slot 1).
/// </summary>
public class BattleShipSummonEnemy01State : BattleShipSummonEnemyState
{
    public BattleShipSummonEnemy01State() : base(eSKILL.BATTLESHIP_SUMMONENEMY_01, 1)
    {
    }
}
