/// <summary>
/// BATTLESHIP_MIDDLE_READY: the battleship opens its middle deck (weapon slot 1) and fires its gun.
/// </summary>
public class BattleShipMiddleReadyState : BattleShipReadyState
{
    public BattleShipMiddleReadyState() : base(eSKILL.BATTLESHIP_MIDDLE_READY, 1)
    {
    }
}
