/*
 * Tutorial step that gives the account one more of each of the first three shop items and then
 * finishes at once, with no input from the player.
 */
using UnityEngine;

public class AddItemStep : BaseTutorialStep
{
    public int itemCount;
    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        // Each read-then-write adds one to an entry, so shopItem must have at least three entries;
        // onEnd runs inside StepIn, so the tutorial moves on before this call returns.
        uint temp = DataManager.Instance.GetAccountData.itemData.shopItem[0].Value;
        DataManager.Instance.GetAccountData.itemData.shopItem[0].Value = temp + 1;

        temp = DataManager.Instance.GetAccountData.itemData.shopItem[1].Value;
        DataManager.Instance.GetAccountData.itemData.shopItem[1].Value = temp + 1;

        temp = DataManager.Instance.GetAccountData.itemData.shopItem[2].Value;
        DataManager.Instance.GetAccountData.itemData.shopItem[2].Value = temp + 1;

        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();
    }

}
