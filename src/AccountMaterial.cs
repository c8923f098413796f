/*
 * Represents one buyable upgrade-material slot. Init binds it to a material index and a callback,
 * and caches its first three children as the icon, count text and price text. The buy flow opens a
 * Purchase popup and hands it OnBuy. OnBuy either spends jewels and passes the material index to
 * the callback, or opens the shop popup when jewels fall short.
 */
using UnityEngine;

public class AccountMaterial : MonoBehaviour {

	public delegate void OnHandler(int index);

	public Animation clickAnim1;
	public tk2dSpriteAnimator clickAnim2;
	public Animation upgradeAnim;
	public Animation shortageMaterialAnim;

	public tk2dTextMesh balloonText;

	private GameObject material;
	private tk2dTextMesh count;
	private tk2dTextMesh price;
	private int materialIndex;

	private OnHandler onHander;

	public GameObject Material{
		get{ return material; }
		set{ material = value; }
	}
	public tk2dTextMesh Count{
		get{ return count; }
		set{ count = value; }
	}
	public tk2dTextMesh Price{
		get{ return price; }
		set{ price = value; }
	}

	public void Init(int index, OnHandler handler){

		materialIndex = index;
		onHander = handler;

		// Child order is fixed: child 0 is the icon object, and children 1 and 2 must carry
		// tk2dTextMesh components.
		Material = transform.GetChild (0).gameObject;
		Count = transform.GetChild (1).GetComponent<tk2dTextMesh> ();
		Price = transform.GetChild (2).GetComponent<tk2dTextMesh> ();

		balloonText.text = DataManager.Instance.GetString ("ST_PIOLOT_UPGRADE_000015");
	}

	private void OnBuyButton(){

		MainMenuScene.Instance.lobbySound.PlayOneShotAudio ("Button_04", eSoundType.FX);
		
		DataManager dataManager = DataManager.Instance;
		DataTable table = dataManager.dataTable;

		int index = 0;
		// The loop has no break, so the last matching row wins. With no match, index stays 0 and
		// the first table row is used.
		for(int i=0; i<table.st_upgrade_material.Count; i++){
			if(materialIndex == table.st_upgrade_material[i].Index){
				index = i;
			}
		}

		int myGold = DataManager.Instance.dataTable.st_upgrade_material [index].Price;

		AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;
		accountData.SaveMyIndex (0);

		// OnBuy is handed to the popup as its callback, with the row's price passed along.
		PopupManager.Instance.OpenPopup ("Purchase", 0, OnBuy, null, "ST_PURCHASE_0000007", myGold);

	}

	private void OnBuy(){

		DataManager dataManager = DataManager.Instance;
		DataTable table = dataManager.dataTable;

		int index = 0;
		for(int i=0; i<table.st_upgrade_material.Count; i++){
			if(materialIndex == table.st_upgrade_material[i].Index){
				index = i;
			}
		}

		int totalGold = table.st_upgrade_material [index].Price;//材料金额;
		int jewel = (int)dataManager.GetAccountData.jewel.Value;//金额;
		
		// The row's Price is charged in jewels.
		if (jewel < totalGold) {

			//不足的话
			MainMenuScene.Instance.lobbySound.PlayOneShotAudio ("Button_04", eSoundType.FX);
			PopupManager.Instance.OpenPopup ("PropertyShop", 0);
			Debug.Log("缺乏钻石;41");
			dataManager.StarGiftBab(41);
			DataManager.Instance.SaveToPlayerPrefabs();
			return;

		} else{
			// If Init set no handler, no jewels are spent, but the confirmation popup below still
			// opens.
			if(onHander != null){
				MainMenuScene.Instance.lobbySound.PlayOneShotAudio ("UI_Purchase", eSoundType.FX);
				
				// Deducts by passing a negative amount, then refreshes the jewel display and saves
				// before handing the index to the handler.
				dataManager.GetAccountData.SaveJewel(-totalGold);
				MainMenuScene.Instance.upperViewManager.property.SetJewelCoinText();
				dataManager.SaveToPlayerPrefabs();

				onHander(materialIndex);

			}
		}

		PopupManager.Instance.OpenPurchaseConfirmPopup (DataManager.Instance.dataTable.st_upgrade_material [index].Icon,
		                                                "x " + DataManager.Instance.dataTable.st_upgrade_material [index].SaleCount);

	}

	public void ClickAnimPlay() {
		clickAnim2.Play ();
		clickAnim1.Play ();
	}

	public void UpgradeAnimPlay() {
		upgradeAnim.Play ();
	}

	public void ShortageMaterialAnimPlay() {
		shortageMaterialAnim.Play ();
	}
}
