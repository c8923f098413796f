/// <summary>
/// BATTLESHIP_FRONT_READY: the battleship opens its front deck (weapon slot 0) and fires its gun.
/// </summary>
public class BattleShipFrontReadyState : BattleShipReadyState
{
    public BattleShipFrontReadyState() : base(eSKILL.BATTLESHIP_FRONT_READY, 0)
    {
    }
}
