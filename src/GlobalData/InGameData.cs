/*
 * Holds the state of one play session: selected characters and weapon parts, life, gains,
 * clear-grade counters and boss raid settings. InGameInit clears the selections and then calls
 * Init, which resets the counters and records account exp in preExp; calling Init alone keeps the
 * selections. The other methods update counters, compute life from UnitControlManager's characters
 * and size a popup sprite around its text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GlobalData
{

	public class InGameData {

		public int mainCharIndex;

		public int subCharIndex;

		public int mainWeaponPartsIndex;

		public int subWeaponPartsIndex;

		public int maxLife;

		public int currentLife;

		public int extendLife;

		public int preExp;

		public int gainExp;

		public int gainJewel;

		public int gainScore;

		public int stageSelectIndex;

		public List<int> buyItemList;

		// stage
		public int excellentCount;

		public int niceCount;

		public int clearCount;

		public int missCount;

		public int rankStarCount;

		public int createEnemyCount;

		public int killEnemyCount;

		public int mainOrignLevel;

		public int subOrignLevel;

		public bool isBossRaid;

		public int bossRaidIndex;

		public string bossRaidStagePrefabName;

		public string bossRaidIconName;

		public bool underPower;

		public float underPowerDmgRate;

		/// <summary>
		/// Passing false keeps the four boss raid fields while everything else resets. buyItemList
		/// is always replaced with a new empty list.
		/// </summary>
		public void Init(bool bossRaidInfoInit = true) {
			maxLife = 0;
			currentLife = 0;
			extendLife = 0;
			// Account exp is truncated to int here, and gainExp counts from this value.
			preExp = (int)DataManager.Instance.GetAccountData.exp.Value;
			gainExp = 0;
			gainJewel = 0;
			gainScore = 0;
			rankStarCount = 0;
			if(null != buyItemList) {
				buyItemList.Clear();
				buyItemList = null;
			}
			buyItemList = new List<int>();
			createEnemyCount = 0;
			killEnemyCount = 0;

			// user stage clear count
			excellentCount = 0;
			niceCount = 0;
			clearCount = 0;
			missCount = 0;

			underPower = false;
			underPowerDmgRate = 0.0f;

			if(bossRaidInfoInit) {
				isBossRaid = false;
				bossRaidIndex = 0;
				bossRaidStagePrefabName = string.Empty;
				bossRaidIconName = string.Empty;
			}
		}

		public void InGameInit() {
			mainCharIndex = 0;
			subCharIndex = 0;
			mainWeaponPartsIndex = 0;
			subWeaponPartsIndex = 0;
			mainOrignLevel = 0;
			subOrignLevel = 0;
			Init();
		}

		/// <summary>
		/// Recomputes from scratch by summing the life of each character that is present and
		/// setting currentLife to full; for example, main 3 plus sub 2 gives 5. With neither
		/// character, both values stay 0.
		/// </summary>
		public int MaxLife() {
			maxLife = 0;
			currentLife = 0;
			if(null != UnitControlManager.Instance.MainCharacter) {
				maxLife += UnitControlManager.Instance.MainCharacter.GetGameInfo.life;
				currentLife = maxLife;
			}
			if(null != UnitControlManager.Instance.SubCharacter) {
				maxLife += UnitControlManager.Instance.SubCharacter.GetGameInfo.life;
				currentLife = maxLife;
			}
			return maxLife;
		}
		
		// 팝업 텍스트 세팅
		public void SetTextPopup(tk2dSlicedSprite sprite, tk2dTextMesh text, string str)
		{
			if(null == text)
			{
				return;
			}

			// The text is detached and set to unit scale so its renderer bounds are measured
			// without parent or own scaling, and both are restored right after sizing.
			Transform textParentTransform = text.transform.parent;

			text.transform.parent = null;
			text.text = str;
			text.ForceBuild();
			Vector3 scale = text.transform.localScale;
			text.transform.localScale = Vector3.one;
			// The 20 by 4 padding is divided by the text's own scale, so with scale.x of 2 the
			// horizontal padding is 10.
			sprite.dimensions = new Vector2(text.renderer.bounds.size.x + (20 / scale.x), text.renderer.bounds.size.y + (4 / scale.y));
			text.transform.localScale = scale;
			text.transform.parent = textParentTransform;

			// The sprite moves left by half its width, and the text sits at half the sprite's
			// width and 1.5 above half its height, each in its own parent's local space.
			sprite.gameObject.transform.localPosition = new Vector3(-(sprite.dimensions.x * 0.5f), sprite.gameObject.transform.localPosition.y, sprite.gameObject.transform.localPosition.z);
			text.gameObject.transform.localPosition = new Vector3(sprite.dimensions.x * 0.5f, (sprite.dimensions.y * 0.5f) + 1.5f, text.gameObject.transform.localPosition.z);
		}

		// 넘버 세팅
		public void SetStageClearGradeCount(eStageClearGrade grade) {
			// Any grade other than the four listed leaves every counter unchanged.
			switch(grade) {
			case eStageClearGrade.EXCELLENT :
				++this.excellentCount;
				break;
			case eStageClearGrade.NICE :
				++this.niceCount;
				break;
			case eStageClearGrade.CLEAR :
				++this.clearCount;
				break;
			case eStageClearGrade.MISS :
				++this.missCount;
				break;
			}
		}

		public void SetCharacterOrignLevel(int level) {
			this.mainOrignLevel = level;
			this.subOrignLevel = level;
		}

		public int SetUnderPowerDamage(int damage) {
			if(!underPower) {
				return damage;
			}
			// Adds damage times the rate, truncated toward zero; for example, 10 at rate 0.25
			// gives 10 + 2 = 12, and a rate of 0 returns damage unchanged.
			return damage = damage + (int)(damage * underPowerDmgRate);
		}
	}

}
