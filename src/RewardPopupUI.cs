/*
 * Shows a gift popup and credits its contents: type 1 adds count[0] jewels, type 2 adds each
 * listed material, and type 3 unlocks character index[0]. All sections are hidden first so only
 * the matching one shows, and the account is saved at the end for every type.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardPopupUI : MonoBehaviour {

	public GameObject materialObject;
	public GameObject jewelObject;
	public tk2dSprite[] materialImg;
	public tk2dTextMesh[] materialText;
	public tk2dTextMesh jewelText;
	public tk2dSprite characterImg;

	public tk2dTextMesh title;
	public tk2dTextMesh text1;

	
	public void Init(int type, List<int> index, List<int> count){

		title.text = DataManager.Instance.GetString ("ST_PRESENT_000001");
		text1.text = DataManager.Instance.GetString ("ST_PRESENT_000002");

		materialObject.SetActive (false);
		jewelObject.SetActive (false);
		characterImg.gameObject.SetActive (false);

		switch (type) {
			case 1: // jewel;
				jewelObject.SetActive (true);
				jewelText.text = count[0].ToString();
				DataManager.Instance.GetAccountData.SaveJewel(count[0]);
				break;
		
			case 2: // material;
				materialObject.SetActive (true);
				// index and count are parallel lists. count's length drives the loop and must not
				// exceed index or the image and text arrays.
				for(int i =0; i<count.Count; i++){
					materialImg [i].SetSprite ("Material0" + index[i] + "_Active");

					// Amounts of 1 show no number.
					if(count[i] > 1){
						materialText[i].text = count[i].ToString();
					}else{
						materialText[i].text = string.Empty;
					}

					int myCount = DataManager.Instance.GetAccountData.GetMaterial(index[i]) + count[i];
					DataManager.Instance.GetAccountData.SetMaterial(index[i], myCount);
				}
				break;
			
			case 3: // character;
				characterImg.gameObject.SetActive (true);
				characterImg.SetSprite("Tag_" + index[0]);
				DataManager.Instance.GetAccountData.AddCharacterList(index[0]);
				break;
		}

		DataManager.Instance.SaveToPlayerPrefabs ();

	}

}
