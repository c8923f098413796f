/// <summary>
/// BATTLESHIP_END_READY: the battleship opens its rear deck (weapon slot 2) and fires its gun.
/// </summary>
public class BattleShipEndReadyState : BattleShipReadyState
{
    public BattleShipEndReadyState() : base(eSKILL.BATTLESHIP_END_READY, 2)
    {
    }
}
