/*
 * Runs a popup for buying a skill use in game. With free charges left, Open offers a free use.
 * Otherwise it takes the price from SkillPrice indexed by ChainUI.BuyNumberSkill, payable in
 * jewels when that counter is 0 and in RatText after that. OnBuy spends a charge or the currency,
 * runs the buy callback, saves and closes. When funds fall short it starts a PayControl payment,
 * whose SDKBuy callback credits currency and retries OnBuy. FX sounds pause while the popup is
 * open.
 */
using UnityEngine;
using System;

public class SkillPurchase : MonoBehaviour {
	

	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh priceText;
	public tk2dTextMesh conutText;
	public tk2dTextMesh freeText;
	public GameObject priceObject;
	public GameObject countObject;
	
	private DataManager dataManager;
	private int price;
	/// <summary>
	/// Holds the free-charge count read in Open; OnBuy decides from this value, not from a fresh
	/// read.
	/// </summary>
	private uint count;
	
	private Action onBuy;
	private Action onCancel;
	public ChainUI ChainUI;
	public GameObject IconImage;
	public GameObject RayImage;
	private int Number;

	public tk2dTextMesh HaveNumber;
	public tk2dTextMesh NoNumber;

	public tk2dSprite OK;
	
	public void Open(Action onBuyHandler, Action onCancelHandler){

		string NotNumber = string.Empty;
		string DiamondsStr = string.Empty;
		string nextStr = string.Empty;		
		string nextStrSub = string.Empty;
		string PurchaseStrSub = string.Empty;

		DataTable dataTable = DataManager.Instance.dataTable;

		Number = ChainUI.BuyNumberSkill;

		GameSceneManager.Instance.gameSound.PlayOneShotAudio ("Button_04", eSoundType.FX);

		onBuy = onBuyHandler;
		onCancel = onCancelHandler;

		
		price = 0;
		count = 0;
		dataManager = DataManager.Instance;

		freeText.text =  dataManager.GetString ("ST_ITEM_DESCRIPTION_000004") + "X";
		titleText.text = dataManager.GetString ("ST_PURCHASE_0000004");	

		count = dataManager.GetAccountData.itemData.skillChargeCount.Value;

		NotNumber = dataManager.GetString ("ST_28DAILYEVENT_0000018");

		nextStr = dataManager.GetString ("ST_PURCHASE_0000005");

		NoNumber.gameObject.SetActive (false);


		if (count > 0) {

			Debug.Log("免费获取三次技能");

			priceObject.SetActive (false);
			countObject.SetActive (true);

			conutText.text = count.ToString ();

		
			descriptionText.text = "免费获取3次技能";
				
			
		} else {
			// Number counts paid purchases so far and indexes SkillPrice, myst_skill and
			// st_revive, so each needs an entry for every value it reaches.
			price = dataManager.dataTable.st_constant_value [0].SkillPrice [Number];

			Number = ChainUI.BuyNumberSkill;
			
			// Only the first paid purchase, at Number 0, costs jewels; later ones cost RatText,
			// with the icons swapped to match.
			if (Number < 1) {
				
				DiamondsStr = dataManager.GetString("ST_28DAILYEVENT_0000021");
				IconImage.SetActive(true);
				RayImage.SetActive(false);

				// NoNumber appears when the balance is below price and carries the top-up text
				// built below.
				if(DataManager.Instance.GetAccountData.jewel.Value < price){
					NoNumber.gameObject.SetActive(true);
				}

				HaveNumber.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
			
				
			} else {

				DiamondsStr = dataManager.GetString("ST_PURCHASE_0000005.1");       //雷
				IconImage.SetActive(false);
				RayImage.SetActive(true);

				
				if(DataManager.Instance.GetAccountData.RatText.Value < price){
					NoNumber.gameObject.SetActive(true);
				}

				HaveNumber.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
			}

			priceObject.SetActive (true);
			countObject.SetActive (false);

			if(GlobalData.GiftConfig.Instance.affirm){
				OK.SetSprite("queding");
			}
			else{
				OK.SetSprite("goumai");
			}

			priceText.text = price.ToString();


			// Integer division by 100, so a myst_skill price of 600 appears as 6.
			nextStrSub = (dataTable.myst_skill[Number].price / 100) + "元";
			PurchaseStrSub = dataTable.st_revive[Number].Number + "个";
			descriptionText.text = "消耗" + price + DiamondsStr + nextStr;
	
			NoNumber.text = NotNumber + nextStrSub +"购买" + PurchaseStrSub + DiamondsStr;
        }

		gameObject.SetActive (true);
		GameSceneManager.Instance.gameSound.PauseAllByType (eSoundType.FX);
	}
	
	public void OnClose(){

		GameSceneManager.Instance.gameSound.ResumeAllByType (eSoundType.FX);
		GameSceneManager.Instance.gameSound.PlayOneShotAudio ("Button_04", eSoundType.FX);

		gameObject.SetActive (false);

		if(onCancel != null){
			onCancel();
		}
	}
	
	public void OnBuy(){

		DataTable dataTable = DataManager.Instance.dataTable;

		if (count > 0) {
			Debug.Log("这里11");
			// A free use consumes one charge and leaves BuyNumberSkill unchanged, so the paid
			// price step does not advance.
			dataManager.GetAccountData.itemData.skillChargeCount.Value = count - 1;
			GameSceneManager.Instance.gameSound.PlayOneShotAudio ("UI_Purchase", eSoundType.FX);
			
			if(onBuy != null){
				onBuy();
			}
			
			dataManager.SaveToPlayerPrefabs();		
			OnClose();

		} else {

			
			if (Number < 1) {
				if(price > dataManager.GetAccountData.jewel.Value)
				{
					Debug.Log("这里33");
					//财产不足

					//支付的过程。
					if (GameSceneManager.Instance != null){
						// The popup stays open and nothing is charged until SDKBuy reports
						// success.
						PayControl.Instance.Pay(dataTable.myst_skill[Number].PayCode.ToString(), dataTable.myst_skill[Number].price.ToString(),"1",this.name,"","","",SDKBuy);
					}

				}else{
					// Advances the counter so the next Open charges the next price step.
					ChainUI.BuyNumberSkill++;
					Debug.Log("这里44");
					GameSceneManager.Instance.gameSound.PlayOneShotAudio ("UI_Purchase", eSoundType.FX);

					dataManager.GetAccountData.SaveJewel(-price);

					if(onBuy != null){
						onBuy();
					}

					dataManager.SaveToPlayerPrefabs();

					OnClose();
				}
			} else {
				if (price > dataManager.GetAccountData.RatText.Value) {
					//财产不足
					
					//支付的过程。
					if (GameSceneManager.Instance != null){
						PayControl.Instance.Pay(dataTable.myst_skill[Number].PayCode.ToString(), dataTable.myst_skill[Number].price.ToString(),"1",this.name,"","","",SDKBuy);
					}
					
				} else {
					ChainUI.BuyNumberSkill++;
					GameSceneManager.Instance.gameSound.PlayOneShotAudio ("UI_Purchase", eSoundType.FX);
					
					dataManager.GetAccountData.SaveRatText(-price);
					
					if(onBuy != null){
						onBuy();
					}
					
					dataManager.SaveToPlayerPrefabs();
					
					OnClose();
				}
			}

		}

	}
	
	//回调函数;
	void SDKBuy(bool success, string ssid, string pbid)
	{
		// On success, the row's Number is added to the currency that matches Number, and OnBuy
		// runs again with the new balance. If that balance is still below price, another payment
		// starts.
		if(!success) return;
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = DataManager.Instance.dataTable;

        if (success == true){
            if (Number < 1)
            {
                DataManager.Instance.GetAccountData.SaveJewel(dataTable.myst_skill[Number].Number);
                HaveNumber.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();

            }
            else
            {

                DataManager.Instance.GetAccountData.SaveRatText(dataTable.myst_skill[Number].Number);
                HaveNumber.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
            }
			OnBuy();
			dataManager.SaveToPlayerPrefabs();

		}
		
	}

}
