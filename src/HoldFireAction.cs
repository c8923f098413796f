/*
 * Turns the main character's attacking off when hold is set, and on otherwise.
 */
using UnityEngine;
using FSM;
 
public class HoldFireAction : CustomAction
{
    public bool hold;

    public override void BeginState()
    {
        base.BeginState();

        UnitControlManager.Instance.MainCharacter.SetAttack( !hold );
    }
}
