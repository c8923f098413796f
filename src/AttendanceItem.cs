/*
 * Fills one day cell of an attendance list from the attendance table row at typeIndex, setting the
 * day caption, item sprite, description and amount. The row's Type selects which field holds the
 * amount and which background shows. When add is true, the reward is also credited to the account
 * and announced through a reward popup. Init returns 0 on every path.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttendanceItem : MonoBehaviour {

	[System.Serializable]
	public class ItemInfo{
		public GameObject give;
		public tk2dTextMesh dayText;
		public tk2dSprite item;
		public tk2dTextMesh priceCnt;
	}

	public ItemInfo itemInfo;
	public NumUI stageNum;

	public GameObject[] ItemBg;
	public GameObject[] PriceNum;

	
	public int Init(bool show, int typeIndex, bool add = false){

		itemInfo.give.SetActive (show);

		List<DataTable.ST_ATTENDANCE_INFO> st_attendance_info = DataManager.Instance.dataTable.st_attendance_info;
		AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;
		




		int itemCnt = 0;
		int itemindex = 0;
		int type = st_attendance_info [typeIndex].Type;
		string name = st_attendance_info [typeIndex].Name;
		string description = st_attendance_info [typeIndex].Description;



		string word = DataManager.Instance.GetString ("ST_DATE_0000001");
		// Days are shown 1-based, so typeIndex 0 appears as day 1.
		string wordResult = string.Format (word, typeIndex + 1);

		
		itemInfo.dayText.text = wordResult;

		// Any other Type leaves itemCnt at 0, shows no background and credits nothing.
		switch (type) {
			case 1:
				itemCnt = st_attendance_info[typeIndex].Count;
				// Type 1 is a material reward: Count gives the amount, and MaterialIndex picks the
				// material to raise.
				ItemBg[1].SetActive(true);
				if(add == true){
					itemindex = st_attendance_info[typeIndex].MaterialIndex;
					int myCnt = accountData.GetMaterial(itemindex);
					myCnt += itemCnt;
					accountData.SetMaterial(itemindex, myCnt);
					
					ContentsQueue(name, description, itemCnt);
				}
				break;
			case 4:
				itemCnt = st_attendance_info[typeIndex].max;
				ItemBg[0].SetActive(true);
				if(add == true){
					// Types 4, 5 and 8 add their amount, cast to uint, to shopItem slots 0, 1 and
					// 2 respectively.
					accountData.itemData.shopItem[0].Value += (uint)itemCnt;
					
					ContentsQueue(name, description, itemCnt);
				}
				break;
			case 5:
				itemCnt = st_attendance_info[typeIndex].shield;
				ItemBg[0].SetActive(true);
				if(add == true){
					accountData.itemData.shopItem[1].Value += (uint)itemCnt;
					
					ContentsQueue(name, description, itemCnt);
				}
				break;
			case 6:
				itemCnt = st_attendance_info[typeIndex].Coins;
				ItemBg[0].SetActive(true);
				if(add == true){
					accountData.SaveJewel(itemCnt);
					
					ContentsQueue(name, description, itemCnt);
				}
				break;

			case 7:
				itemCnt = st_attendance_info[typeIndex].myray;
				ItemBg[2].SetActive(true);
				if(add == true){
					// Type 7 raises both skillChargeCount and the RatText balance by the same
					// amount.
					accountData.itemData.skillChargeCount.Value += (uint)itemCnt;  
					accountData.SaveRatText(itemCnt);
					
					ContentsQueue(name, description, itemCnt);
				}
				break;
			case 8:
				ItemBg[0].SetActive(true);
				itemCnt = st_attendance_info[typeIndex].scoreup;
				if(add == true){
					accountData.itemData.shopItem[2].Value += (uint)itemCnt;
					
					ContentsQueue(name, description, itemCnt);
				}
				break;
		}

		// Turns on one PriceNum object per decimal digit, so 250 shows PriceNum[0] to [2]. Objects
		// turned on earlier are not switched off here.
		for (int i = 0; i < itemCnt.ToString ().Length; i++) {
			PriceNum[i].SetActive(true);
		}

		stageNum.SetValue (itemCnt);

		itemInfo.priceCnt.text = DataManager.Instance.GetString (description);
		itemInfo.item.SetSprite (name);

		return 0;
	}

	private void ContentsQueue(string name, string description, int cnt){

		DataManager dataManager = DataManager.Instance;
		DataTable table = dataManager.dataTable;
	
		dataManager.GetGlobalGameData.SetRewardContentsData (name,
		                                                     dataManager.GetString (description) + " x "  + cnt,
		                                                     0, 0);
		
		// The reward is queued and then the oldest entry is dequeued. With an empty queue
		// beforehand, the popup shows this reward; with a backlog, it shows an older one.
		if (dataManager.GetGlobalGameData.rewardContentsDataQueue.Count > 0) {
			GlobalData.ReceiveContentsData rewardContentsData = 
				dataManager.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
			PopupManager.Instance.OpenPopup("RewardConfirm", 0, null, null, 
			                                rewardContentsData.iconImgName,rewardContentsData.desc);
		}
	}

	public void ShowItemBg(int index){
		ItemBg [index].SetActive (true);
	}
}
