/*
 * Reward confirmation popup: Init expects arg[0] as an icon sprite name and arg[1] as count text,
 * sets localized labels, scales certain icons and plays a sound through whichever scene is
 * present. Closing chains popups: each OnCancel opens the next queued ReceiveContentsData as a new
 * PurchaseConfirm, and once the queue is empty it opens the equip confirmation.
 */
using UnityEngine;

public class PurchaseConfirmPopup : BasePopup
{
    public Animator animator;
    public tk2dTextMesh titleText;
    public tk2dTextMesh ok;
    public tk2dTextMesh descText;
    public tk2dSprite contrntsIcon;
    public tk2dTextMesh countText;

    private DataManager dataManager;

    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);
        dataManager = DataManager.Instance;
        animator.SetTrigger("Open");
        titleText.text = dataManager.GetString("ST_REWARDPOPUP_0000001");
        ok.text = dataManager.GetString("ST_PURCHASE_JEWEL_000003");
        descText.text = dataManager.GetString("ST_REWARDPOPUP_0000002");
        // Both args are cast to string, so a non-string argument throws; these names get an
        // enlarged icon of 1.7 or 2, and others keep their current scale.
        if ((string)arg[0] == "Revival_Coupon")
        {
            contrntsIcon.gameObject.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        }
        if ((string)arg[0] == "SkillIcon_02" || (string)arg[0] == "Skill_Coupon")
        {
            contrntsIcon.gameObject.transform.localScale = new Vector3(2, 2, 2);
        }
        contrntsIcon.SetSprite((string)arg[0]);
        countText.text = (string)arg[1];

        // The lobby sound is preferred, the game scene's sound is the fallback, and with neither
        // scene present no sound plays.
        if (MainMenuScene.Instance != null)
        {
            MainMenuScene.Instance.lobbySound.PlayOneShotAudio("GetItemPopup", eSoundType.FX);
        }
        else if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.gameSound.PlayOneShotAudio("GetItemPopup", eSoundType.FX);
        }
    }

    public override void OnCancel()
    {
        base.OnCancel();

        // One entry is dequeued per close, so N queued rewards show N more popups before the equip
        // popup appears.
        if (dataManager.GetGlobalGameData.receiveContentsDataQueue.Count > 0)
        {
            GlobalData.ReceiveContentsData data = dataManager.GetGlobalGameData.receiveContentsDataQueue.Dequeue();
            PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, null, data.iconImgName, data.desc);
        }
        else
        {
            PopupManager.Instance.OpenEquipConfirmPopup();
        }
    }
}
