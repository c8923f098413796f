/*
 * Shows a confirmation before starting a stage, comparing enemy power with the player's power
 * passed in as two ints. Init fills the localized labels and looks up the saved "ItemShop"
 * prefab's ItemControl, which OnOk and GoToUpgradePopup both rely on. OnOk buys the selected
 * skills and starts the stage through the main-menu or in-game scene, and it lowers the boss raid
 * count when the shop was opened for a boss raid. GoToUpgradePopup closes both popups and opens
 * the upgrade view instead. LateUpdate makes the enemy power text blink.
 */
using UnityEngine;

public class StageInfoPopup : BasePopup
{
	#region Variables

    public tk2dTextMesh titleText;
    public tk2dTextMesh enemyPowerText;
    public tk2dTextMesh myPowerText;
    public tk2dTextMesh descText;

    public tk2dTextMesh okBtnText;
    public tk2dTextMesh cancelBtnText;
    public tk2dTextMesh upgradeBtnText;

    DataManager dataManager;

    int enemyPower;
    int myPower;

    /// <summary>
    /// Seconds into the current blink cycle. It restarts at 0 in Init and each time it reaches one
    /// second.
    /// </summary>
    float currentTime = 0.0f;
    ItemControl itemControl;

    #endregion // Variables

    #region Method

    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);

        dataManager = DataManager.Instance;

        currentTime = 0.0f;

        // Both arguments are unboxed as int, so callers must pass boxed ints.
        enemyPower = (int)arg[0];
        myPower = (int)arg[1];

        titleText.text = dataManager.GetString("ST_STAGE_SCENE_000006");
        // The "^C…" prefixes are tk2d inline color markup. LateUpdate rewrites this same string to
        // blink it.
        enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF0000FF" + enemyPower.ToString();
        myPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000008") + " : ^cffff" + myPower.ToString();
        descText.text = dataManager.GetString("ST_STAGE_SCENE_000009");

        okBtnText.text = dataManager.GetString("ST_PURCHASE_JEWEL_000003");
        cancelBtnText.text = dataManager.GetString("ST_PURCHASE_JEWEL_000004");

        upgradeBtnText.text = dataManager.GetString("ST_STAGE_SCENE_000010");

        // itemControl stays null if the prefab is not saved. OnOk and GoToUpgradePopup dereference
        // it, so the shop must be open first.
        GameObject obj = PopupManager.Instance.FindSavePrefab("ItemShop");
        if(obj != null)
        {
            itemControl = obj.GetComponent<ItemControl>();
        }
    }

    public override void OnOk()
    {
        base.OnOk();

		if (dataManager.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
		{
            // isBossRaid is set before BuySkill in both scenes, so the purchase sees the mode of
            // the run about to start.
            dataManager.GetInGameData.isBossRaid = itemControl.OpenByBossRaid;

			itemControl.BuySkill();

            PopupManager.Instance.RemovePopup("Upgrade");
			MainMenuScene.Instance.OnReayBtnDown();
		}
		else if (dataManager.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
		{
            // In-game data is reset before the flag is set, so the reset cannot erase the flag.
            dataManager.GetInGameData.Init(false);
            dataManager.GetInGameData.isBossRaid = itemControl.OpenByBossRaid;

            itemControl.BuySkill();
			GameSceneManager.Instance.OnReadyBtnDown();
		}

        // The boss raid count is updated and saved whichever scene started the stage.
        if (itemControl.OpenByBossRaid == true)
        {
            // 카운트 감소
            DataManager.Instance.GetAccountData.SetBossRaidCount();
            DataManager.Instance.SaveToPlayerPrefabs();
        }

        itemControl.OnCancel();
    }

	/// <summary>
	/// Closes this popup through the base class first, then the shop, then opens the upgrade view
	/// for the current scene.
	/// </summary>
	public void GoToUpgradePopup()
	{
        base.OnCancel ();

		itemControl.OnCancel();
		
		if (dataManager.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
		{
            Debug.Log("这里1");
			MainMenuScene.Instance.upperViewManager.packageStoreBtn.OnUpgradeButtonClick();
		}
		else if (dataManager.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
		{
            Debug.Log("这里2");
			GameSceneManager.Instance.ClickedAction(GlobalData.MAINMENU_STEP.OPEN_UPGRADEPOPUP);
		}
	}

    public override void OnCancel()
    {
        base.OnCancel();
    }

	void LateUpdate()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;

        // Within each one-second cycle, the first half keeps the current text, the half from 0.5 s
        // swaps in another color, and at 1 s the Init string returns. For example, at 0.7 s the
        // alternate color shows.
        if (currentTime >= 0.5f && currentTime < 1.0f)
        {
            enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF9D9DFF" + enemyPower.ToString();
        }
        else if (currentTime >= 1.0f)
        {
            enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF0000FF" + enemyPower.ToString();
			currentTime = 0.0f;
        }
    }

    #endregion // Method
}
