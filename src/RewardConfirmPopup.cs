/*
 * Shows a reward confirmation popup whose icon sprite name and count text arrive as the first two
 * entries of the argument array. Init fills the localized labels, enlarges two specific icons and
 * plays a pickup sound, using the game scene's sound player when one exists and the popup's own
 * otherwise. OnCancel closes the popup and sets the shared block box from the account's CloseBox
 * flag. It then chains onward: if rewards are still queued, it dequeues one and opens another
 * "RewardConfirm" popup with the same close handler. When the queue is empty, it opens the equip
 * confirm popup and then either the first configured gift bag or the close handler.
 */
using UnityEngine;


public class RewardConfirmPopup : BasePopup
{
	public Animator animator;

	public tk2dTextMesh titleText;
	public tk2dTextMesh ok;

	public tk2dTextMesh descText;
	public tk2dSprite contrntsIcon;
	public tk2dTextMesh countText;

	DataManager dataManager;

	public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
	{
		base.Init(onOkHandler, onCloseHandler, arg);

		dataManager = DataManager.Instance;

		animator.SetTrigger("Open");

		titleText.text = dataManager.GetString("ST_REWARDPOPUP_0000001");
		ok.text = dataManager.GetString("ST_PURCHASE_JEWEL_000003");
		descText.text = dataManager.GetString("ST_REWARDPOPUP_0000002");
		
		// arg[0] and arg[1] are cast straight to string, so callers must pass two strings or the
		// cast throws.
		contrntsIcon.SetSprite((string)arg[0]);

		if ((string)arg[0] == "Revival_Coupon")
		{
			contrntsIcon.gameObject.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		}

		if ((string)arg[0] == "SkillIcon_02")
		{
			contrntsIcon.gameObject.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		}

		countText.text = (string)arg[1];

		// Get Item Popup Sound
        if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.gameSound.PlayOneShotAudio("GetItemPopup", eSoundType.FX);
        }
        else
        {
            // The popup's own sound player is created lazily, so it exists before the first
            // one-shot sound plays.
            if (gameSound == null)
            {
                SetSound();
            }

            gameSound.PlayOneShotAudio("GetItemPopup");
        }
	}

	public override void OnCancel()
	{
		DataManager dataManager = DataManager.Instance;

        if (gameSound == null)
        {
            SetSound();
        }
        gameSound.PlayOneShotAudio("Button_04");
        
		PopupManager.Instance.ShowBlockBox(false);

		Debug.Log("关。。。。"+DataManager.Instance.GetAccountData.showIntro);
		// The block box's visibility follows the account flag CloseBox. The gift-bag branch below
		// clears that flag, so the box stays hidden after that popup.
		if (DataManager.Instance.GetAccountData.CloseBox==true)
		{
			PopupManager.Instance.myblockBox.SetActive(true);
        }
		else
		{
			PopupManager.Instance.myblockBox.SetActive(false);
        }
		Debug.Log("BoX关掉");
		this.gameObject.SetActive(false);

		// Each queued reward opens in turn with the same onClose, so the handler passed in by the
		// first caller is carried along the whole chain.
		if (dataManager.GetGlobalGameData.rewardContentsDataQueue.Count > 0)
		{
			GlobalData.ReceiveContentsData data = dataManager.GetGlobalGameData.rewardContentsDataQueue.Dequeue();

			// The queued entry's desc fills the next popup's count slot (arg[1]).
			PopupManager.Instance.OpenPopup("RewardConfirm", 0, null, onClose, data.iconImgName, data.desc);
		}
        else
        {
			Debug.Log("33333");
			PopupManager.Instance.OpenEquipConfirmPopup();
			if (DataManager.Instance.GetAccountData.mgiftNodeConfig.Count!=0)
			{
				Debug.Log("弹礼包");
				int id = 0;
				id = DataManager.Instance.GetAccountData.mgiftNodeConfig[0];
				// onClose is passed as both handlers of the gift bag. CloseBox is reset and saved
				// right away, so later reward popups hide the block box.
				dataManager.GiftBag(id, onClose, onClose);
				DataManager.Instance.GetAccountData.CloseBox = false;
				DataManager.Instance.SaveToPlayerPrefabs();
				Debug.Log("2222");
			}
			else
			{
				Debugger.Log("onClose");
				if (onClose!=null)
				{
					onClose();
					Debug.Log("111111");
				}
			}
		}
	}
}
