/*
 * Runs the revive offer shown when the player fails. Open plays a pilot-face intro, then activates
 * this object so OnEnable fills in either the free-revive count or the price, and the CountDown
 * coroutine steps a seconds sprite down from time while animating face overlays. The first revive
 * of a run (CurrentRespawnCount below 1) is paid in jewel, later ones in RatText, at the
 * RevivePrice for that count. OnRespawn and mOnRespawn either spend a free respawn item or the
 * price and fire onRespawn, or, when the balance is short, stop the countdown and open a shop or a
 * PayControl payment whose result returns through SDKBuy. Opening pauses sounds and, 0.3 s later,
 * GameTimer; the respawn handlers resume sounds, while OnClose clears GameTimer.Pause and fires
 * onGameOver.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;

public class RespawnUI : MonoBehaviour
{
    public tk2dTextMesh title;
    public tk2dTextMesh button;
    public tk2dTextMesh countText;
	public tk2dTextMesh NoNumber;
    public tk2dSprite countDown;
	public tk2dTextMesh freeText;
	

	//打包要用的字段
	public System.Action onGameOver;					//打包后用
	/// <summary>
	/// Invoked as the last step of a completed OnRespawn or mOnRespawn.
	/// </summary>
	public System.Action onRespawn;						//复活用

    /// <summary>
    /// Starting value of the countdown in seconds; OnEnable, ResetCountDown and the confirm-popup
    /// hold all reset currentTime to it.
    /// </summary>
    public int time;
    /// <summary>
    /// These tick fields are DateTime ticks of 100 ns, so 10000000 is one second; differTick is the
    /// time elapsed since prevTick, measured once per frame in CountDown.
    /// </summary>
    private long differTick;
    private long prevTick;
    private long tick;
    private long faceGlassesShowTick;

    private long faceUIShowTick;
    private long faceUIHideTick;

    private long faceUIHitbackShowTick;
    private long faceUIHitbackHideTick;

    private long differFaceUIHitbackShowTick;


    private int currentTime;

    /// <summary>
    /// While true, CountDown holds currentTime at time; the purchase paths set it, and OnEnable and
    /// ResetCountDown clear it.
    /// </summary>
    private bool openConfirmPopup;
	public bool OpenConfirmPopup
	{
		get { return openConfirmPopup; }
		set { openConfirmPopup = value; }
	}

	/// <summary>
	/// Setting it true also stops the offer sound; while it is set, CountDown keeps running the
	/// face animations but no longer subtracts seconds.
	/// </summary>
	private bool countPause;
	/// <summary>
	/// 暂停倒计时 
	/// </summary>
	public bool CountPause
	{
		set
		{
			countPause = value;

            if(value)
                GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
        }
		get { return countPause; }
	}
	/// <summary>
	/// 钻石价格
	/// </summary>
	private int respawnPrice;

	public GameObject priceObject;
	public GameObject countObject;
	public GameObject Ray;
	public GameObject icon;
	public GameObject mClose;							//请求成功关闭按钮
	public tk2dTextMesh HaveNumber;                     //又多少钻石
	private string Text1;
	private string Text2;
	private string Text3;
	private string Text4;
	private string Text6;
	private string Yuan;
	private string Number;
	/// <summary>
	/// Shortfall of the current currency against respawnPrice.
	/// </summary>
	private int Text5;
	/// <summary>
	/// Makes the resolution scaling in OnEnable happen once, so later enables do not shrink the
	/// position again.
	/// </summary>
	private bool positionScaled;

	/// <summary>
	/// Runs each time Open activates the popup: rebuilds all texts from the account data and
	/// tables, then resets and starts the countdown.
	/// </summary>
	void OnEnable()
    {
		DataTable mDataTable = DataManager.Instance.dataTable; 
		mClose.SetActive(false);
		countDown.gameObject.SetActive(true);
		// 适应当前 帟 分辨率
		float rate = 800 / (float)(Screen.currentResolution.height);
		Vector3 prevpos = this.gameObject.transform.localPosition;
		// Scales y by 800 over the screen height; for example, a 1600-pixel-high screen gives 0.5
		// and halves y.
		if (!positionScaled) { prevpos.y *= rate; positionScaled = true; }
		this.gameObject.transform.localPosition = prevpos;
		DataManager dataManager = DataManager.Instance;
		freeText.text = dataManager.GetString ("ST_ITEM_DESCRIPTION_000004") + "X";
		uint freeCount = dataManager.GetAccountData.itemData.respawnCount.Value;
		UnityEngine.Debug.Log ("免费复活的次数。。" + freeCount);
		// Free respawn items take precedence: if any are left, only their count is shown and no
		// price.
		if(freeCount > 0)
		{
			priceObject.SetActive(false);
			countObject.SetActive(true);
			countText.text = freeCount.ToString();
		}
			else
		{
			priceObject.SetActive(true);
			countObject.SetActive(false);
			NoNumber.gameObject.SetActive(false);
			DataTable.ST_CONSTANT_VALUE mConstant = DataManager.Instance.dataTable.st_constant_value[0];
			// The price is indexed by the number of revives already used this run, so
			// CurrentRespawnCount must stay within RevivePrice's length.
			respawnPrice = mConstant.RevivePrice[GameSceneManager.Instance.CurrentRespawnCount];
			int CurrentRespawnCount = GameSceneManager.Instance.CurrentRespawnCount;
			Text1 = dataManager.GetString("ST_28DAILYEVENT_0000022");
			// The first revive is priced in jewel and later ones in RatText; Ray and icon swap to
			// show which currency applies.
			if(CurrentRespawnCount < 1)
			{
				HaveNumber.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
				Ray.SetActive(false);
				icon.SetActive(true);
				Text2 = dataManager.GetString("ST_28DAILYEVENT_0000021");
				if ((int)DataManager.Instance.GetAccountData.jewel.Value < respawnPrice) 
				{
					NoNumber.gameObject.SetActive(true);
					// For example, a price of 10 with 3 jewels gives 7.
					Text5 = respawnPrice -(int)DataManager.Instance.GetAccountData.jewel.Value;
					if(Text5 <= 40000)
					{
						Yuan = "4";
						Number = "40000个";
					}
				}
			}
			else
			{
				HaveNumber.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
				Ray.SetActive(true);
				icon.SetActive(false);
				Text2 = dataManager.GetString("ST_28DAILYEVENT_0000020");					
				if((int)DataManager.Instance.GetAccountData.RatText.Value < respawnPrice)
				{
					NoNumber.gameObject.SetActive(true);
					Text5 = respawnPrice -(int)DataManager.Instance.GetAccountData.RatText.Value;
					UnityEngine.Debug.Log("缺雷晶石");
					UnityEngine.Debug.Log("Text5。。。" + Text5);
					if(Text5 <= 2)
					{
						Yuan = "2元";
						Number = "2个"; 
					}
					if(Text5 <= 8 && Text5 > 2)
					{
						Yuan = "6元";
						Number = "8";
					}
					if(Text5 <= 15 && Text5 > 8)
					{
						Yuan = "10元";
						Number = "15个";
					}
					if(Text5 <= 25 && Text5 > 14)
					{
						Yuan = "15元";
						Number = "25个";
					}
				}
			}
			Text3 = dataManager.GetString("ST_28DAILYEVENT_0000023");
			// Button reads Text1, the price, the unit 个, the currency name, then Text3.
			button.text = Text1 + respawnPrice.ToString() + "个" + Text2 + Text3;

			Text4 = dataManager.GetString("ST_28DAILYEVENT_0000018");	
			Text6 = dataManager.GetString("ST_28DAILYEVENT_0000019");	
			UnityEngine.Debug.Log("myCurrentRespawnCount...." + CurrentRespawnCount);
			 // The buy offer uses the st_revive row for the same count, with price divided by 100;
			 // for example, 600 gives 6元.
			 Yuan = (mDataTable.st_revive[CurrentRespawnCount].price/100).ToString() + "元";
			 Number = mDataTable.st_revive[CurrentRespawnCount].Number.ToString();
			// NoNumber is visible only when the balance is short, but its text is built in every
			// paid case.
			NoNumber.text = Text4 + Yuan + Text6 + Number + Text2;
			
		}
			

		

		title.text = dataManager.GetString ("ST_REVIVE_POPUP_000001");
			

			

        //倒计时
        this.currentTime = time;
        // Timers restart from now: 1 s per displayed second, 1.5 s to the first glasses frame, 0.1
        // s to the first face flash, and 0.9 s before a 0.2 s hit-back face.
        this.prevTick = System.DateTime.Now.Ticks;
        this.tick = 10000000L;
        this.faceGlassesShowTick = 15000000L;

        this.faceUIShowTick = 1000000L;
        this.faceUIHideTick = 5000000L;

        this.faceUIHitbackShowTick = 9000000L;
        this.faceUIHitbackHideTick = 2000000L;
        this.differFaceUIHitbackShowTick = 100000L;
        

        // The sprite name is 'j' followed by the seconds left, for example j5.
        this.countDown.SetSprite('j' + currentTime.ToString());

        StartCoroutine(this.CountDown());

        // Cleared only after the coroutine has started, so its first frame still sees the previous
        // value; the shop button then stays hidden until OnRespawn or OnClose re-enables it.
        this.openConfirmPopup = false;

        //按钮隐藏
        UnitControlManager.Instance.ShopUIBtnEnable(false);
    }

    /// <summary>
    /// Intro before the popup: shows the block box, holds input, stops attacks and shows the pilot
    /// face with an offer line; after 0.6 s it reveals this object, which runs OnEnable.
    /// </summary>
    public IEnumerator Open()
    {
        PopupManager.Instance.ShowBlockBox(true);
        InputManager.Instance.IsHold = true;
        UnitControlManager.Instance.MainCharacter.SetAttack(false);
        
        if(UnitControlManager.Instance.AppearanceFaceHideByBossPhase)
            UnitControlManager.Instance.appearanceFace.gameObject.SetActive(true);

        UnitControlManager.Instance.pilotPopup.gameObject.SetActive(true);

        // The key uses the one-based face index, so index 0 gives a key ending in 000001.
        string key = "ST_CHARACTERS_OFFER_MENT_00000" + (UnitControlManager.Instance.CurrentPilotFaceIndex + 1).ToString();
        
        DataManager.Instance.GetInGameData.SetTextPopup(
            UnitControlManager.Instance.pilotPopup, UnitControlManager.Instance.pilotText, DataManager.Instance.GetString(key));

        UnitControlManager.Instance.appearanceFace.SetTrigger("FailMissionStart");
        UnitControlManager.Instance.CurrentCharacterFaceUIMissionFail(true);

		yield return new WaitForSeconds(0.6f);
        
        PopupManager.Instance.ShowBlockBox(false);
        this.gameObject.SetActive(true);

        // Game sounds pause and both BGM tracks drop to 0.3 while the offer is up; OnRespawn
        // resumes them and restores 1.0.
        GameSceneManager.Instance.gameSound.PauseAll();
        GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_InGame", 0.3f, eSoundType.BGM);
        GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_Boss", 0.3f, eSoundType.BGM);
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_ReviveOffer", eSoundType.FX);

        StartCoroutine(this.StartOpen());
    }

    /// <summary>
    /// Restarts the countdown after a purchase attempt has stopped it, for example from SDKBuy on
    /// failure: closes the property store if open, rewinds every timer and the face overlays, and
    /// replays the offer sound.
    /// </summary>
    public void ResetCountDown()
    {
		// 如果钻石商店打开状态时，关闭钻石商店
		if (GameSceneManager.Instance.gamePropertyStoreUI != null) 
		{
			if(GameSceneManager.Instance.gamePropertyStoreUI.gameObject.activeSelf)
			{
				GameSceneManager.Instance.gamePropertyStoreUI.gameObject.SetActive(false);
			}
		}
        //倒计时

        this.currentTime = time;
        this.prevTick = System.DateTime.Now.Ticks;
        this.tick = 10000000L;
        this.faceGlassesShowTick = 15000000L;
        
        this.faceUIShowTick = 1000000L;
        this.faceUIHideTick = 5000000L;
        
        // The first hit-back face comes after 0.8 s here, not the 0.9 s that OnEnable uses.
        this.faceUIHitbackShowTick = 8000000L;
        this.faceUIHitbackHideTick = 2000000L;
        this.differFaceUIHitbackShowTick = 100000L;

        this.countDown.SetSprite('j' + currentTime.ToString());
        UnitControlManager.Instance.CurrentCharacterFaceUIMissionFail(true);
        UnitControlManager.Instance.CharacterFaceUIHitBackShow(false);
        UnitControlManager.Instance.PilotFaceGlassInit();

        GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_ReviveOffer", eSoundType.FX);
        
        StartCoroutine(this.CountDown());

        this.openConfirmPopup = false;
    }
    
    IEnumerator StartOpen()
    {
        yield return new WaitForSeconds(0.3f);
        GameTimer.Pause = true;
    }

    /// <summary>
    /// Loops once per frame until currentTime reaches 0, subtracting the real time since the last
    /// frame from each timer to step the seconds sprite and drive the glasses, mission-fail face
    /// and hit-back face.
    /// </summary>
    IEnumerator CountDown()
    {
        int glassIndex = 0;
        while (this.currentTime > 0)
        {
            // Holds the seconds at time; after the extra yield, the rest of this iteration still
            // runs.
            if (this.openConfirmPopup)
            {
                this.currentTime = this.time;
                yield return 0;
            }

            differTick = System.DateTime.Now.Ticks - prevTick;
            tick -= differTick;

            faceGlassesShowTick -= differTick;

            this.faceUIShowTick -= differTick;

            this.faceUIHitbackShowTick -= differTick;

            // An expired second is reset to a full second rather than carrying the overshoot
            // forward.
            if (tick < 0)
            {
                tick = 10000000L;

                if(!this.countPause)
                    this.currentTime -= 1;

                // No sprite is set for 0; the loop exits and the countdown object is hidden
                // instead.
                if (this.currentTime > 0)
                {
                    this.countDown.SetSprite('j' + this.currentTime.ToString());
                }
            }

            // Glasses frames: frame 0 at 1.5 s, 1 at 2.0 s, 2 at 2.1 s, 3 at 3.6 s, then frame 4
            // every 0.5 s, because glassIndex stops at 4 and the next delay depends on the index
            // just reached.
            if (faceGlassesShowTick < 0)
            {
                UnitControlManager.Instance.ShowPilotFaceGlass(glassIndex);

                if(glassIndex < 4)
                    glassIndex += 1;

                if(glassIndex == 2)
                    faceGlassesShowTick = 1000000L;
                else if(glassIndex == 3)
                    faceGlassesShowTick = 15000000L;
                else
                    faceGlassesShowTick = 5000000L;
            }
             
            // Once the show delay passes, the mission-fail face is turned off every frame for 0.5
            // s, then turned back on and rearmed with a 1.5 s delay.
            if (this.faceUIShowTick < 0 && faceUIHideTick > 0)
            {
                UnitControlManager.Instance.CurrentCharacterFaceUIMissionFail(false);
                faceUIHideTick -= differTick;
            }

            if (faceUIHideTick < 0)
            {
                UnitControlManager.Instance.CurrentCharacterFaceUIMissionFail(true);
                faceUIShowTick = 15000000L;
                faceUIHideTick = 5000000L;
            }

            // Same pattern for the hit-back face: shown for 0.2 s once its delay runs out.
            if (this.faceUIHitbackShowTick < 0 && faceUIHitbackHideTick > 0)
            {
                UnitControlManager.Instance.CharacterFaceUIHitBackShow(true);
                faceUIHitbackHideTick -= differTick;
            }

            if (faceUIHitbackHideTick < 0)
            {
                UnitControlManager.Instance.CharacterFaceUIHitBackShow(false);

                // Each cycle shortens the next gap by 0.09 s (0.8 s, 0.71 s, 0.62 s and so on);
                // after ten cycles the gap is zero or less and the next show starts on the
                // following frame.
                differFaceUIHitbackShowTick += 900000L;

                faceUIHitbackShowTick = 9000000L - differFaceUIHitbackShowTick;
                faceUIHitbackHideTick = 2000000L;
            }

            // Taken after the frame's work, so the next differTick covers the time until the next
            // check.
            prevTick = System.DateTime.Now.Ticks;
            yield return 0;
        }

        // At zero this stops every coroutine on this behaviour, shows the close button and hides
        // the seconds sprite.
        StopAllCoroutines();
		mClose.SetActive(true);
		countDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Revive handler that sends a short balance to the in-game shops.
    /// </summary>
    public void OnRespawn()
    {
		// Ignored while PopupManager reports the block box active; Open shows it during the intro,
		// and OnClose leaves it shown.
		if (PopupManager.Instance != null)
		{
			if (PopupManager.Instance.BlockBoxActiveState()) return;
		}

        // 花钻石
        int CurrentRespawnCount = GameSceneManager.Instance.CurrentRespawnCount;
		if (CurrentRespawnCount < 1) 
		{
			UnityEngine.Debug.Log("11111");
			// The shop path applies only when no free item is left and jewel is below
			// respawnPrice; the countdown is stopped and held so it cannot run out during the
			// purchase.
			if(DataManager.Instance.GetAccountData.itemData.respawnCount.Value == 0 && (int)DataManager.Instance.GetAccountData.jewel.Value < respawnPrice)
			{
				UnityEngine.Debug.Log(" 钻石购买。。。");
				StopAllCoroutines();
				openConfirmPopup = true;
				GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");

				//安卓和IOS
				if(GlobalData.GiftConfig.Instance.quickPay)
				{
					UnityEngine.Debug.Log("缺乏钻石;41");
					// With quickPay on, StarGiftBab is called with 41 and the data saved;
					// otherwise the jewel store opens.
					DataManager.Instance.StarGiftBab(41);
					DataManager.Instance.SaveToPlayerPrefabs ();
				}
				else
				{
					GameSceneManager.Instance.OpenGamePropertyStoreUI(0);		//钻石商店，正式版打开
				}

				UnityEngine.Debug.Log("2222");
				// Returns without reviving.
				return;
			}
			else
			{
				UnityEngine.Debug.Log("3333");
				
			}
		}
		else 
		{
			if(DataManager.Instance.GetAccountData.itemData.respawnCount.Value == 0 && (int)DataManager.Instance.GetAccountData.RatText.Value < respawnPrice)
			{
				UnityEngine.Debug.Log(" 雷元素购买。。。");
				StopAllCoroutines();
				openConfirmPopup = true;
				GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
				// For RatText, the Ray property shop popup opens instead.
				PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray", 0, null).GetComponent<PropertyShopPopup_Ray>();
				return;
			}
		}

        uint respawnCount = DataManager.Instance.GetAccountData.itemData.respawnCount.Value;

        // Pays with one free respawn item if any is left; otherwise it deducts the price in the
        // run's currency by passing a negative amount.
        if (respawnCount > 0)
        {
            DataManager.Instance.GetAccountData.itemData.respawnCount.Value -= 1;
        }
        else
        {
			if (CurrentRespawnCount < 1)
			{
				DataManager.Instance.GetAccountData.SaveJewel(-respawnPrice);
			}
			else
			{
				DataManager.Instance.GetAccountData.SaveRatText(-respawnPrice);			//扣雷元素
			}
        }

        DataManager.Instance.SaveToPlayerPrefabs();

        GameSceneManager.Instance.dieBack.SetActive(false);

        UnitControlManager.Instance.ShopUIBtnEnable(true);

        // Undoes Open: sounds resume, both BGM tracks return to 1.0, the offer sound stops and the
        // block box is hidden.
        GameSceneManager.Instance.gameSound.ResumeAll();
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
        GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_InGame", 1.0f, eSoundType.BGM);
        GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_Boss", 1.0f, eSoundType.BGM);
        GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
		PopupManager.Instance.ShowBlockBox (false);
        if(onRespawn != null)
            onRespawn();
    }

	/// <summary>
	/// Same flow as OnRespawn, but a short balance in either currency starts a PayControl payment
	/// with the PayCode and price of the st_revive row for this revive count, with SDKBuy as the
	/// callback.
	/// </summary>
	public void mOnRespawn()
	{
		DataTable mDataTable = DataManager.Instance.dataTable;
		if (PopupManager.Instance != null)
		{
			if (PopupManager.Instance.BlockBoxActiveState()) return;
		}
		
		// 花钻石
		int CurrentRespawnCount = GameSceneManager.Instance.CurrentRespawnCount;
		if (CurrentRespawnCount < 1) 
		{
			UnityEngine.Debug.Log("11111");
			if(DataManager.Instance.GetAccountData.itemData.respawnCount.Value == 0 && (int)DataManager.Instance.GetAccountData.jewel.Value < respawnPrice)
			{
				UnityEngine.Debug.Log(" 钻石购买。。。");
				StopAllCoroutines();
				openConfirmPopup = true;
				GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
				//钻石
				PayControl.Instance.Pay(mDataTable.st_revive[CurrentRespawnCount].PayCode.ToString(), mDataTable.st_revive[CurrentRespawnCount].price.ToString(), "1", this.name, string.Empty, string.Empty, string.Empty, SDKBuy);
				UnityEngine.Debug.Log("222");
				return;
			}
			else
			{
				UnityEngine.Debug.Log("3333");
				
			}
		}
		else 
		{
			if(DataManager.Instance.GetAccountData.itemData.respawnCount.Value == 0 && (int)DataManager.Instance.GetAccountData.RatText.Value < respawnPrice)
			{
				UnityEngine.Debug.Log(" 雷元素购买。。。");
				StopAllCoroutines();
				openConfirmPopup = true;
				GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
				//雷元素
				PayControl.Instance.Pay(mDataTable.st_revive[CurrentRespawnCount].PayCode.ToString(), mDataTable.st_revive[CurrentRespawnCount].price.ToString(), "1", this.name, string.Empty, string.Empty, string.Empty, SDKBuy);
				return;
			}
		}
		
		// Reached directly when funds suffice, or from SDKBuy after a purchase has credited them.
		uint respawnCount = DataManager.Instance.GetAccountData.itemData.respawnCount.Value;
		
		if (respawnCount > 0)
		{
			DataManager.Instance.GetAccountData.itemData.respawnCount.Value -= 1;
		}
		else
		{
			if (CurrentRespawnCount < 1)
			{
				DataManager.Instance.GetAccountData.SaveJewel(-respawnPrice);
			}
			else
			{
				DataManager.Instance.GetAccountData.SaveRatText(-respawnPrice);			//扣雷元素
			}
		}
		
		DataManager.Instance.SaveToPlayerPrefabs();
		
		GameSceneManager.Instance.dieBack.SetActive(false);
		
		UnitControlManager.Instance.ShopUIBtnEnable(true);
		
		GameSceneManager.Instance.gameSound.ResumeAll();
		GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
		GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_InGame", 1.0f, eSoundType.BGM);
		GameSceneManager.Instance.gameSound.SetAudioVolume("BGM_Boss", 1.0f, eSoundType.BGM);
		GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
		PopupManager.Instance.ShowBlockBox (false);
		if(onRespawn != null)
			onRespawn();
	}
    	

    /// <summary>
    /// Declines the revive: unpauses GameTimer, hides the fail scene and face overlays, re-enables
    /// the shop button, plays the fail sound and fires onGameOver.
    /// </summary>
    public void OnClose()
    {
		if (PopupManager.Instance != null)
		{
			if (PopupManager.Instance.BlockBoxActiveState()) return;
		}

        GameTimer.Pause = false;

        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        GameSceneManager.Instance.dieBack.SetActive(false);
        
		UnitControlManager.Instance.ShopUIBtnEnable(true);
        UnitControlManager.Instance.CurrentCharacterFaceUIMissionFail(false);
        UnitControlManager.Instance.CharacterFaceUIHitBackShow(false);

		// The block box is left shown; the guard at the top of each handler checks its state.
		PopupManager.Instance.ShowBlockBox (true);

        GameSceneManager.Instance.gameSound.Stop("UI_ReviveOffer");
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_MissionFail", eSoundType.FX);
        if(onGameOver != null)
            onGameOver();
    }

	#region 购买钻石 SDK
	/// <summary>
	/// PayControl callback for mOnRespawn; ssid and pbid are not read.
	/// </summary>
	private void SDKBuy(bool success, string ssid, string pbid)
	{
        DataManager dataManager = DataManager.Instance;
        DataTable mDataTable = DataManager.Instance.dataTable;		//获取 表
		UnityEngine.Debug.Log ("购买。。。");
		if(!success)
		{
            // Restarts the countdown that was stopped when the payment began.
            this.ResetCountDown();
            return;
		}

		if(success)
		{
			
			int CurrentRespawnCount = GameSceneManager.Instance.CurrentRespawnCount;

			// Credits the st_revive row's Number to the run's currency and shows the new balance,
			// then calls mOnRespawn to spend the price; if the balance is still below
			// respawnPrice, mOnRespawn starts another payment.
			if(CurrentRespawnCount < 1)
			{

				DataManager.Instance.GetAccountData.SaveJewel((int)mDataTable.st_revive[CurrentRespawnCount].Number);
				HaveNumber.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
				
			}
			else
			{
				DataManager.Instance.GetAccountData.SaveRatText((int)mDataTable.st_revive[CurrentRespawnCount].Number);
				HaveNumber.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
			}
			this.mOnRespawn();
			// Saves again after mOnRespawn, which has already saved once on the revive path.
			DataManager.Instance.SaveToPlayerPrefabs ();
		}
	}

	#endregion
}
