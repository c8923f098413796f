/*
 * Drives a row of AccountMaterial slots, pairing slot i with row i of the upgrade-material table.
 * Init binds each slot to BuyMaterial and labels its price, and Render shows icons and counts from
 * owned amounts. A purchase goes through BuyMaterial, which starts CountingText to add the sale
 * count and animate the label, then saves and re-renders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccountMaterialMgr : MonoBehaviour {
	
	public tk2dTextMesh title;
	public AccountMaterial[] accountMaterialList;
	private List<DataTable.ST_UPGRADE_MATERIAL> upgradeMaterialList;

	void Awake(){
		// Holds the table list itself, so Init and Render assume it has at least as many rows as
		// there are slots.
		if (upgradeMaterialList == null) {
			upgradeMaterialList = DataManager.Instance.dataTable.st_upgrade_material;
		}
	}

	public void Init(){

		DataManager dataManager = DataManager.Instance;
		DataTable table = dataManager.dataTable;

		title.text = dataManager.GetString ("ST_PIOLOT_UPGRADE_000010");

		for (int i = 0; i < accountMaterialList.Length; i++) {
			int index = upgradeMaterialList [i].Index;

			accountMaterialList[i].Init(index, BuyMaterial);

			int itemCount = table.st_upgrade_material [i].SaleCount;
			
			string PriceText = dataManager.GetString ("ST_CHARACTERS_SHOP_000001");

			accountMaterialList[i].Price.text = PriceText + " (x" + itemCount + ")";
		}

		Render(-1, -1);
	}
	
	private void BuyMaterial(int index){
		StartCoroutine (CountingText (index));
		DataManager.Instance.SaveToPlayerPrefabs ();
		
		// StartCoroutine runs CountingText up to its first yield straight away, so the material
		// count is already raised when the save and Render run here.
		Render(-1, -1);
	}

	public void Render(int slot1 = -1, int slot2 = -1){
		
		AccountData.AccountDataInfo getAccountData = DataManager.Instance.GetAccountData;
		
		for (int i = 0; i < accountMaterialList.Length; i++) {
			
			int myCount = getAccountData.GetMaterial (upgradeMaterialList [i].Index);
			
			if (myCount > 0) {
				
				accountMaterialList[i].Material.SetActive(true);
				
				// A number label appears only for two or more; a single owned material shows just
				// its icon.
				if(myCount > 1){
					
					accountMaterialList[i].Count.gameObject.SetActive(true);
					accountMaterialList[i].Count.text = myCount.ToString();
					
				}else{
					
					accountMaterialList[i].Count.gameObject.SetActive(false);
					
				}
				
			} else {
				
				accountMaterialList[i].Material.SetActive(false);
				accountMaterialList[i].Count.gameObject.SetActive(false);
				
			}
			
		}
		
		// A value of -1 means no animation; other values are slot positions, not material indices.
		if (slot1 != -1) {
			accountMaterialList[slot1].UpgradeAnimPlay();
		}
		
		if (slot2 != -1) {
			accountMaterialList[slot2].UpgradeAnimPlay();
		}
	}

	private IEnumerator CountingText(int index){

		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo getAccountData = dataManager.GetAccountData;

		float time = 0f;

		int materialIndex = 0;
		// Maps the material index back to a slot position, defaulting to slot 0 when no row
		// matches.
		for(int i=0; i<upgradeMaterialList.Count; i++){
			if(index == upgradeMaterialList[i].Index){
				materialIndex = i;
				break;
			}
		}

		accountMaterialList [materialIndex].ClickAnimPlay();

		int saleCnt = upgradeMaterialList [materialIndex].SaleCount;

		int myCnt = getAccountData.GetMaterial (index) ;

		getAccountData.SetMaterial (index, myCnt + saleCnt);


		while(time < 0.8f){
			
			time += Time.smoothDeltaTime;
			
			// Lerp's t is elapsed seconds, so with 5 owned and 10 sold the label shows 9 at 0.4 s.
			// The loop ends at 0.8 s before reaching 15, so the line after the loop writes the
			// exact total.
			int count = (int)Mathf.Lerp(myCnt,  myCnt + saleCnt, time);
			accountMaterialList[materialIndex].Count.text = count.ToString();
			
			yield return 0;
		}

		accountMaterialList [materialIndex].Count.text = (myCnt + saleCnt).ToString();
	}

	public void ShortageMaterial(int index){
		accountMaterialList [index].ShortageMaterialAnimPlay ();
	}
	
}
