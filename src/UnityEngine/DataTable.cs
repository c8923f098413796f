using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine {
public class DataTable : ScriptableObject{
	[System.Serializable]
	public class ST_PAYCODE
	{
		//캐시는 C_레벨 해당표에 저장되어 있고 아래 리스트는 캐시는 없음.
		public int PayCode; //페이코드
		public int YDPrice; //유디 가격 
		public int LTPrice; //엘지 요금
		public int DXPrice; //KT 요금
		public int MMPrice; //SK 요금
	}
	public List<ST_PAYCODE> st_payCode = new List<ST_PAYCODE>();
	
	[System.Serializable]
	public class ST_USERLEVEL
	{
		// 유저 레벨업에 사용됨.
		public int UserLv;
		public int ExpForLvUp;
		public int LvBonus; 
	}
	
	public List<ST_USERLEVEL> st_userlevel = new List<ST_USERLEVEL>();
	// 상점 코인/젬 리스트
	//------------------------------------------------------------------
	
	[System.Serializable]
	public class ST_SHOP_MONEY
	{
		public int ShopIndex;	//인덱스
		public string JewelName; //젬 이름
		public int BuyCount;	//구입 수량
		public int PayCode; //페이코드


		public int Price
		{
			get { 						
				Debug.Log("PayCode_Juwe.." + PayCode);
				return DataManager.FindPrice(PayCode, DataManager.Instance.GetMarketCode());
			}
			set {}
		}
	}
	public List<ST_SHOP_MONEY> st_shop_money = new List<ST_SHOP_MONEY>();

	//레이템 상점 관련 페이로드
	[System.Serializable]
	public class ST_SHOP_MONEY_Ray
	{
		public int ShopIndex_Ray;	//인덱스
		public string JewelName_Ray; //젬 이름
		public int BuyCount_Ray;	//구입 수량
		public int PayCode; //남은거는 ST_SHOP_MONEY 랑 같음.

		public int Price_Ray
		{
			get 
			{ 						
				return DataManager.FindPrice(PayCode, DataManager.Instance.GetMarketCode());
			}
			set {}
		}
	}
	public List<ST_SHOP_MONEY_Ray> st_shop_money_ray = new List<ST_SHOP_MONEY_Ray>();
	//------------------------------------------------------------------
	// 상점 레벨 리스트
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_SHOP_ITEM
	{
		public int 		Index;		//인덱스  ==> 리스트의 인덱스가 참이지만 머시기 배너같은거붙이면 다른인덱스를 만들어야함
		public int 		MoneyType;	//돈타입 ==> 0이면 젬, 1이면 코인	
		public List<int> ChaLv;		//캐릭 레벨 :: 캐릭터 레벨에 따라 보상 달라짐 (리스트 인덱스 0:초급, 1:중급, 2:고급			
		public List<int> MoneyForBuy;	// 레벨 별로 필요한 가격 
		public List<int> Sale;

		public int		 SkillIndex; // 스킬 보상시 인덱스
		public string 	IconName;
		
	}
	public List<ST_SHOP_ITEM> st_shop_item = new List<ST_SHOP_ITEM>();
	//------------------------------------------------------------------
	// 캐릭터 구매 리스트 
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_SHOP_CHARACTER
	{
		public int ChaIndex;		// 캐릭터 인덱스
		public int UserLv;			// 유저 레벨
		public int Sale;			// 할인   
		public int CashForBuy;			// 구매가격(캐쉬)
	}
	public List<ST_SHOP_CHARACTER> st_shop_character = new List<ST_SHOP_CHARACTER>();
	//------------------------------------------------------------------
	// 부품 구매 리스트
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_SHOP_PARTS
	{
		public int PartsIdx;		// 파츠 인덱스
		public int UserLv;			// 유저 레벨
		public int Sale;			// 할인   
		public int CashForBuy;			// 구매가격(캐쉬)
	} 
	public List<ST_SHOP_PARTS>  st_shop_parts = new List<ST_SHOP_PARTS>();
	//------------------------------------------------------------------
	// 패키지 관련 변수
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_PACKAGE
	{
		public int Index;
		public string NameKey;
		public int Character;
		public int WeaponParts;
		public int Jewel;
		public List<int> MaterialIndex;		
		public List<int> MaterialCount;
		public int revive;
		public int skill;
		public int max;
		public int shield;
		public int scoreup;
		public bool OnlyOnePurchase;
		public double BannerSize;
		public int PayCode;
		public int price
		{
			get
			{
				return DataManager.FindPrice(PayCode, DataManager.Instance.GetMarketCode());
			}
			set {}
		}
	}
	public List<ST_PACKAGE> st_package = new List<ST_PACKAGE>();

	//선물함으로 주고 선물함 아이템 띄우기 관련
	//--------------------------------------
	[System.Serializable]
	public class ST_GiftBag
	{
		public int Index;
		public int price;
		public int Character;
		public int WeaponParts 	;
		public int Jewel 		;
		public List<int> MaterialIndex 	;
		public List<int> MaterialCount 	;
		public int revive					;
		public int skill					;
		public int max						;
		public int Shield					;
		public int Ray 						;
		public List<string> TitleName		;
		public List<string> Name			;
		public List<string> IconName		;
		public List<string> Description2	;
		public string MoneyName				;
		public int PayCode					;
	}

	public List<ST_GiftBag> st_giftBag = new List<ST_GiftBag>();
	//------------------------------------------------------------------
	// 게임 밸런스를 위한 변수들
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_CONSTANT_VALUE
	{
		public int MaxLevel;		//사용자 최대 레벨
		public List<int> RevivePrice;	//코인으로 부활하는 가격
		public float ShowHitEffectInterval;
		public int BossRaidCount;
		public int BossRaidID;
		public string BossRaidRetry;
		public int BossRaidRetryPrice;
		public List<int> SkillPrice;
		public int StageID;
		public string StageOpen;
		public int StageOpenPrice;
		public List<int> LobbyPresent;
		public List<int> CharacterPresent;
		public int UpgradeBeginnerPresent;
		public int UpgradeStrongPresent;
		public List<int> PartsPresent;
		public float UnderPowerDmg;
		public int BossRaidRetryPayCode;
		public int StageOpenPayCode;
	}

	public List<ST_CONSTANT_VALUE> st_constant_value = new List<ST_CONSTANT_VALUE>();
	
	//------------------------------------------------------------------
	// 업그레이드 조종사 관련 
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_UPGRADE_PILOT
	{
		public int Index;	//조종사 순서대로의 인덱스
		public UpgradeInfo Fuel; //기름통 마법사 옵션 정보
		public UpgradeInfo Power; //전략 지원 마법사 옵션 정보
		public UpgradeInfo Property; //기술 지원 마법사 옵션 정보
		public List<StarSkillInfo> StarSkill; //각 합성 레벨마다 변경되는 스킬(기름통 마법사만, 나머지 둘은 리스트 안비움)
		public int MaxStar; //해당 마법사의 최대 합성도(기름통 마법사는 4, 나머지는 0
		public string Description; //설명
	}

	public List<ST_UPGRADE_PILOT> st_upgrade_pilot = new List<ST_UPGRADE_PILOT>();
	//------------------------------------------------------------------
	// 업그레이드 재료 관련
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_UPGRADE_MATERIAL
	{
		public int Index;			// 인덱스
		public string Icon;			// 이미지 명
		public int SaleCount;		// 갯수
		public int Price;			// 가격
	}
	public List<ST_UPGRADE_MATERIAL> st_upgrade_material = new List<ST_UPGRADE_MATERIAL>();
	//------------------------------------------------------------------
	// 출석하샘 리스트 
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_ATTENDANCE_INFO
	{
		public int Type;
		public int MaterialIndex;
		public int Count;
		public string Name;
		public int max;
		public int shield;
		public int Coins;
		public int scoreup;
		public int myray;
		public string Description;
	}

	public List<ST_ATTENDANCE_INFO> st_attendance_info = new List<ST_ATTENDANCE_INFO>();
	//------------------------------------------------------------------
	// 캐릭터 테이블
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_CHARACTER
	{
		public int Index;			// 인덱스
		public string Name;			// 캐릭터 이름
		public List<int> Life;		// 스테이지별 체력
		public List<int> AttackPower;	// 스테이지 별 공격력
		public List<float> AttackSpeed;   // 스테이지별 공격속도
		public string PrefabName;	// 프리팹 이름
		public string Description;	// 설명
		public int LifeStep;			// 1번 레벨업당 체력 증가가
		public string WeaponName;		// 무기 산출물 타입
		public int ShotType;		// 샷타입 ( 무기 파츠 )
		public List<float> SkipTime;	// 스킬 샷, 스킬 레몬
		public List<int> ShotCount;		// 발수
		public int MainSkillIndex;	// 메인 스킬 인덱스
		public int SubSkillIndex;	// 서브 스킬 인덱스
		public int AtkPowerStep;	// 공격력 강화 단위
		public int PropertyIndex; //캐릭터 속성 인덱스
		public string PropertyName; //속성 이름
		public int PropertyDamage; //속성 타입 별 데미지 
		public string CharacterName; //비행기 이름
		public string PilotName; 
		public string HpName;
		public string SpriteName;
		public List<string> StarStateName;
	}

	public List<ST_CHARACTER> st_character = new List<ST_CHARACTER>();
	//------------------------------------------------------------------
	// 무기 파츠 관련 
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_WEAPON_PARTS
	{
		public int Index;			// 파츠 인덱스
		public string Name;			// 파츠 이름
		public bool Sale;			// 판매 유무
		public List<int> AttackPower;	// 스테이지별 공격력
		public List<float> AttackSpeed; // 스테이지 별 공격 속도
		public string PrefabName;	// 프리팹이름
		public string Description;	// 설명
		public int MaxPower;			// 파워 최대치
		public int Power;			// 파워
		public float MaxSpeed;			// 속도 최대치
		public float Speed;			// 속도
		public List<WeaponPartsInfo> WeaponInfo; // 웨펀 정보
		public string WeaponName;		// 웨펀 종류
		public string SpriteName;		// 스프라이트(UI) 명칭
	}

	public List<ST_WEAPON_PARTS> st_weapon_parts = new List<ST_WEAPON_PARTS>();
	//------------------------------------------------------------------
	// 몬스터 테이블
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_ENEMY
	{
		public int Index;			// 인덱스
		public string Name;			// 몬스터 이름
		public List<int> Life;		// 스테이지별 체력
		public List<int> AttackPower;	// 스테이지 별 공격력
		public List<float> AttackSpeed; // 스테이지 별 공격 속도
		public string PrefabName;	// 프리팹 이름
		public string Description;	// 설명
		public string WeaponName; //무기 산출물 타입
		public int ShotType; //샷타입 (무기 파츠)
		public List<int> ShotCount; //발수
		public List<float> SkipTime; //스킬 샷, 스킬 레몬
		public List<float> DashSpeed; //돌진 속도
		public int SkillIndex; //스킬 인덱스
		public List<int> Item; //드랍 아이템(리스트1세트: 인덱스, 갯수, 확률 ->4세트
		public bool IsAtkAni; //애니메이터로 공격되는것이냐? 공격이 되면 몽땅 땅에 갈기는 애옴
		public List<int> GainExp;
		public List<int> GainScore;
	}

	public List<ST_ENEMY> st_enemy = new List<ST_ENEMY>();
	//------------------------------------------------------------------
	// 중 보스 테이블
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_BIG_ENEMY
	{
		public int Index;			// 인덱스
		public string Name;			// 몬스터 이름
		public List<int> Life;		// 스테이지별 체력
		public List<int> AttackPower;	// 스테이지 별 공격력
		public List<float> AttackSpeed; // 스테이지 별 공격 속도
		public string PrefabName;	// 프리팹 이름
		public string Destription;	// 설명
		public List<WeaponPartsInfo> WeaponInfo;
		public int SkillIndex; //스킬 인덱스
		public List<int> ItemIndex;
		public List<int> GainExp;
		public List<int> GainScore;
	}

	public List<ST_BIG_ENEMY> st_big_enemy = new List<ST_BIG_ENEMY>();
	//------------------------------------------------------------------
	// 보스 테이블
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_BOSS
	{
		public int Index;			// 인덱스
		public string Name;			// 몬스터 이름
		public List<int> Life;		// 스테이지별 체력
		public List<int> AttackPower;	// 스테이지 별 공격력
		public List<float> AttackSpeed; // 스테이지 별 공격 속도
		public string PrefabName;	// 프리팹 이름
		public string Description;	// 설명
		public List<int> GainExp;
		public List<int> GainScore;
		public string StringKey;
		public List<int> UILevel; // UI 표시 레벨 관련
	}

	public List<ST_BOSS> st_boss = new List<ST_BOSS>();
	//------------------------------------------------------------------
	// 추가획득 아이템 id 리스트 
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_ITEM
	{
		public int Index;			// 인덱스
		public string Name;			//아이템 이름
		public string PrefabName;		// 프리팹 이름
		public int SkillIndex;		// 스킬 인덱스
		public bool ShotItemText;
	}

	public List<ST_ITEM> st_item = new List<ST_ITEM>();

	// 스킬
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_SKILL
	{
		public int 	Index;			// 스킬 인덱스
		public int 	SkillState;
		public string 	Name;		// 스킬 명(Key)
		public string 	IconName;
		public List<string> 	EffectName;

		public int 	SkillType;
		public List<float> 	Arg1;
		public List<float> 	Arg2;
		public List<float> 	Arg3;
		public List<float> 	Arg4;

		public float 	CastingTime;
		public float 	ScaleUpTime;
		public float 	CoolTime;
		public float RunTime;
		public float FxBlinkTime;

		public string 	Description;
	}

	public List<ST_SKILL> st_skill = new List<ST_SKILL>();
	//------------------------------------------------------------------
	// 스테이지 아이템 드랍 테이블
	//------------------------------------------------------------------
	[System.Serializable]
	public class ST_DROPITEM
	{
		public int Index;			// 스테이지 인덱스
		public List<int> ItemIndex;	// 아이템 리스트
		public List<int> TotalDropCount;// 최대 드랍 가능 수량
		public List<int> DropRate;	// 드랍 확률
	}

	public List<ST_DROPITEM> st_dropitem = new List<ST_DROPITEM>();

	[System.Serializable]
	public class ST_STAGE_INFO
	{
		public int 		Index;	// 스테이지 ID
		public int		EnemyImgIndex;
		public int		BackgroundImgIndex;
		public bool		BossIconOn;
		public bool 	MiddleBossOn; // 중보스 온오프 변수
		public int		RewardType;
		public List<int> 	RewardIndex;
		public List<int> 	RewardAmount;

		public int	 	Material1;
		public int		Material1Count;
		public int 		Material2;
		public int		Material2Count;

		public List<int> PackageIndex;
		public List<int> Tutorial;

		public bool		CashBuy;
		public int		PageCount;
		public int 		EnemyPower;
		public int 		propertyAdd;

		public bool		 IsClearPackageOn; //스테이지 클리어시 패키지가 나오냐 안나오냐
		public int		IsClearPackageIndex; //스테이지 클리어시 나오는 패키지 인덱스 번호.
	}

	public List<ST_STAGE_INFO> st_stage_info = new List<ST_STAGE_INFO>();

	[System.Serializable]
	public class ST_BOSSRAID_INFO
	{
		public int 		Index;
		public string	StageName;
		public string	BGIconName;
		public BossRewardInfo GradeS;
		public BossRewardInfo GradeA;
		public BossRewardInfo GradeB;
		public BossRewardInfo GradeC;
		public int		PageCount;
	}

	public List<ST_BOSSRAID_INFO> st_bossraid_info = new List<ST_BOSSRAID_INFO>();

	[System.Serializable]
	public class ST_EVERYDAYATTEND
	{
		public int 			Index;
		public bool			GiftState;
		public int			Character;
		public int			WeaponParts;
		public int			Jewel;
		public List<int>	MaterialIndex;
		public int			MaterialCount;
		public int			Revive;
		public int			Skill;
		public int			Max;
		public int 			Shield;
		public int			Ray;

		public List<string> Description;
		public List<string> IconName;
	}

	public List<ST_EVERYDAYATTEND> st_everydayattend = new List<ST_EVERYDAYATTEND>();
	//////////////////////////////////////////////////////////////////////
	[System.Serializable]
	public class CardInfo
	{
		public int Type;
		public int Index;
		public List<string> IconName;
		public int Prob;
		public int GoodsType;
		public int GoodsCount;
		public int payCode;

	}

	public List<CardInfo> CardInfos = new List<CardInfo>();

	//식량보급까드 아이템 코드
	[System.Serializable]
	public class GiftItemInfo
	{
		public int Index;
		public string Name;
		public string Title;
		public string IconName;
		public string Description;

	}

	public List<GiftItemInfo> ItemInfos = new List<GiftItemInfo>();

	[System.Serializable]
	public class ST_Revive
	{
		public int PayCode;
		public int price;
		public int Number;
	}
	
	public List<ST_Revive> st_revive = new List<ST_Revive>();
	
	[System.Serializable]
	public class myST_Skill
	{
		public int PayCode;
		public int price;
		public int Number;
	}
	
	public List<myST_Skill> myst_skill = new List<myST_Skill>();
}
}
