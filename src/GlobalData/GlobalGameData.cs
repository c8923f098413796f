/*
 * Holds game-wide settings and queues of content to show the player. Init copies the sound flags
 * from account data and empties every queue. The two Set methods each enqueue an
 * icon-and-description entry onto their own display queue, and can also enqueue an equip index
 * onto the character or weapon-part queue that both methods share. The Get methods map indexes or
 * fixed cases to sprite names.
 */
using System.Collections.Generic;

namespace GlobalData
{

	public class GlobalGameData {
		public eSceneType currentSceneType;
		public int currentHighScore;
		public bool BGMSound_On = true;
		public bool FXSound_On = true;

		// 장착 가능한 캐릭터
		public Queue<int> equipableCharacter = new Queue<int>();
		// 장착 가능한 무기 파츠
		public Queue<int> equipableWeaponParts = new Queue<int>();
					
		public Queue<ReceiveContentsData> receiveContentsDataQueue = new Queue<ReceiveContentsData>();

		public Queue<ReceiveContentsData> rewardContentsDataQueue = new Queue<ReceiveContentsData>();
		public bool IsBossRaid;
		
		public bool packageStoreActive = false;
		
		public void Init() {
			currentHighScore = 0;
			BGMSound_On = DataManager.Instance.GetAccountData.mBGMSound_On;
			FXSound_On = DataManager.Instance.GetAccountData.mFXSound_On;
			equipableCharacter.Clear();
			equipableWeaponParts.Clear();
			receiveContentsDataQueue.Clear();
			rewardContentsDataQueue.Clear();
		}

		/// <summary>
		/// Overwrites with no comparison, so a lower score replaces a higher one.
		/// </summary>
		public void SaveHighScore(int score) {
			currentHighScore = score;
		}

		/// <summary>
		/// Clears only the two equip queues and leaves both content queues intact.
		/// </summary>
		public void InitEquipData() {
			equipableCharacter.Clear();
			equipableWeaponParts.Clear();
		}

		public void SetReceiveContentsData(string iconName, string desc, int equipType = 0, int equipAbleIndex = 0) {
			ReceiveContentsData data = new ReceiveContentsData();
			data.iconImgName = iconName;
			data.desc = desc;
			receiveContentsDataQueue.Enqueue(data);
			// An equipType of 1 queues equipAbleIndex as a character and 2 queues it as a weapon
			// part; 0 (the default) or any other value queues nothing extra.
			if(equipType > 0 ) {
				switch(equipType) {
				case 1 :
					equipableCharacter.Enqueue(equipAbleIndex);
					break;
				case 2 :
					equipableWeaponParts.Enqueue(equipAbleIndex);
					break;
				}
			}
		}

		/// <summary>
		/// Works like SetReceiveContentsData but targets rewardContentsDataQueue; equip indexes
		/// still go to the same two shared queues.
		/// </summary>
		public void SetRewardContentsData(string iconName, string desc, int equipType = 0, int equipAbleIndex = 0) {
			ReceiveContentsData data = new ReceiveContentsData();
			data.iconImgName = iconName;
			data.desc = desc;
			rewardContentsDataQueue.Enqueue(data);
			if(equipType > 0 ) {
				switch(equipType) {
				case 1 :
					equipableCharacter.Enqueue(equipAbleIndex);
					break;
				case 2 :
					equipableWeaponParts.Enqueue(equipAbleIndex);
					break;
				}
			}
		}

		public string GetCharacterIconName(int index) {
			// Indexes 1 to 6 map to sprite names; any other index, including 0, returns an empty
			// string.
			switch(index) {
			case 1 :
					return "CrimsonWarrior";
			case 2 :
					return "PerfectEagle";
			case 3 :
					return "BlackNight";
			case 4 :
					return "KingLion";
			case 5 :
					return "KingBlade";
			case 6 :
					return "GuiltyDragon";
			default :
				return string.Empty;
			}
		}

		public string GetWeaponPartsIconName(int index) {
			// Uses the same range rule as GetCharacterIconName: 1 to 6 map to names, and anything
			// else gives an empty string.
			switch(index) {
			case 1 :
				return "WP_Guider";
			case 2 :
				return "WeponIcon_02";
			case 3 :
				return "WeponIcon_03";
			case 4 :
				return "WP_Laser";
			case 5 :
				return "WP_Spreader";
			case 6 :
				return "WP_Absorber";
			default :
				return string.Empty;
			}
		}

		public string GetRevivalIconName() {
			return "Revival_Coupon";
		}

		public string GetSkillUseIconName() {
			return "Skill_Coupon";
		}

		public string GetMaxIconName() {
			return "SkillIcon_04";
		}

		public string GetShieldIconName() {
			return "SkillIcon_02";
		}

		public string GetScoreUpIconName() {
			return "SkillIcon_03";
		}

		public string GetBossRaidRetryIconName() {
			return "BossRaidRetryIcon";
		}

		public string GetStageBuyIconName() {
			return "StageReleaseIcon";
		}
		
		public string GetJewelIconName() {
			return "myIcon_021";
		}
	}
}
