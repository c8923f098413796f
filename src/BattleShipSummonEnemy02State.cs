/// <summary>
/// BATTLESHIP_SUMMONENEMY_02: summoned enemies launch from the rear deck (weapon slot 2).
/// </summary>
public class BattleShipSummonEnemy02State : BattleShipSummonEnemyState
{
    public BattleShipSummonEnemy02State() : base(eSKILL.BATTLESHIP_SUMMONENEMY_02, 2)
    {
    }
}
