/*
 * Declares the enumerations and small types shared across the game, covering unit, weapon,
 * projectile, skill and item kinds, menu, tutorial and scene steps, server routes, tile flags and
 * state-machine kinds. Some enums carry attributes that attach more data to each value. Packet
 * ties a protocol value to a packet class and a route. ClassType ties an FSM action or condition
 * kind to the class that implements it. Most values are implicit ordinals, so inserting a member
 * shifts every later number, while others are pinned explicitly.
 */
using UnityEngine;

public enum Gender{UNKNOW = 0, MALE = 1, FEMALE = 2}
/// <summary>
/// Cast to int, LEFT and RIGHT give -1 and +1, which work as a horizontal sign. UP and DOWN take 2
/// and 3, so they never equal either sign or IDLE's 0.
/// </summary>
public enum eCharacterMoveType { LEFT = -1, IDLE = 0, RIGHT = 1, UP = 2, DOWN = 3 }
public enum eEnemyAttackType
{
    NONE		= 0,
    NORMAL		= 1,
    LASER       = 2,
    APPROACH    = 3,
    STRAIGHT    = 4,
}
public enum eEnemyType
{
    NORMAL,
    OFFENSIVE,
    /// <summary>
    /// 달려든다.
    /// </summary>
    RUSH,
}
public enum eFadeType
{
    NORMAL = 0,
    IN,
    OUT
}
/// <summary>
/// Each value's Packet attribute binds it to a packet class and a route. For example,
/// CREATE_ACCOUNT uses PK_CreateAccount on api/account/create, while the update entries all use
/// PK_Base under game/.
/// </summary>
public enum eGameProtocol
{
	#region CREATE
	[Packet(typeof(PK_Base), "")]	NONE = 0,
	[Packet(typeof(PK_CreateAccount), "api/account/create")]	    CREATE_ACCOUNT = 1,	    // 계정 생성
	[Packet(typeof(PK_CreateUsers), "api/character_data/create")]	CREATE_CHARACTER = 2,   // 캐릭터 생성
	[Packet(typeof(PK_Base), "game/stage_data/create")]				CREATE_STAGE = 3,		// 스테이지 생성
	[Packet(typeof(PK_Base), "game/material_data/create")]			CREATE_MATERIAL = 4,	// 재료 생성
	#endregion
	#region UPDATE
	[Packet(typeof(PK_Base), "game/account/update")]				UPDATE_ACCOUNT = 5,		// 계정 업데이트
	[Packet(typeof(PK_Base), "game/character_data/update")]			UPDATE_CHARACTER = 6,	// 캐릭터 업데이트
	[Packet(typeof(PK_Base), "game/stage_data/update")]				UPDATE_STAGE = 7,		// 스테이지 업데이트
	[Packet(typeof(PK_Base), "game/material_data/update")]			UPDATE_MATERIAL = 8,	// 재료 업데이트

	#endregion
}
/// <summary>
/// The number in a coin name is not its value: COIN_10 casts to 2, not 10.
/// </summary>
public enum eItemType
{
    NONE = 0,
    COIN_1 = 1,
    COIN_10 = 2,
    SCORE = 3,
    ITEM = 4,
}
/// <summary>
/// Day and night variants alternate, so each even value is a day map and the next odd value is its
/// night form. For example, IceMap is 4 and IceMap_night is 5, and both give 2 when divided by 2.
/// </summary>
public enum eMapType
{
    CloudMap = 0,
    CloudMap_night,
    CityMap,
    CityMap_night,
    IceMap,
    IceMap_night,
    SpaceMap,
    SpaceMap_night,
    ForestMap,
    ForestMap_night,
    DesertMap,
    DesertMap_night
};
public enum eProjectileActionType
{
    NONE = 0,
    STRAIGHT,		//일반 직선탄
    GUIDED,			//직선 유도탄
    ROCKET,
    LASER_BEAM,
    REFRACTION,
    GUIDED_TARGETTING,
    CHANGE_SPEED,   // 총알이 특정 시간에 스피드를 변경.
    CHANGE_ANGLE,   // 총알이 특정 시간에 앵글을 변경.
}
public enum eProjectileCreateType
{
    BULLET = 0,
    SKILLEFFECT,
    SKILLEFFECT_EFFECT, //스킬이펙트가 시전자에게 표시
    SKILLEFFECT_KILL,   //맞기전에 파괴되는 스킬이펙트
    SKILLEFFECT_TARGET, //타겟에 표시
    SHOW_UI,            //UI를 표시해줌
    FX_EFFECT,          //이펙트 표시
    SKILLEFFECT_KILL_NONETARGET,   //맞기전에 파괴되는 스킬이펙트(타켓이 없어도 재생)
}
public enum eProjectileDamageType
{
    NONE = 0,
    NORMAL,
    EXPLORSION,
    PIERCING,
    PENETRATE,
    STUN,
    DESTROY_BULLET,     //총알을 제거
}
public enum eProtocolErrorCode
{
    Success = 200,
    NotFindProtocal = 9999
}
public enum eSoundType
{
    FX = 0,
    BGM,
    SFX = FX,
}
public enum eSoundPlayType
{
    ONESHOT,
    PLAYAUDIO,
    MULTYPLAY
}
/// <summary>
/// Numbering starts at MAINCHARACTER = 10 and climbs by one, so ENEMY is 12 and SUB_WEAPON is 26,
/// leaving 1 to 9 unused. Unity stores enum fields as integers, so inserting a member mid-list
/// changes what every later saved value means.
/// </summary>
public enum eUnitType
{
    NONE = 0,
    MAINCHARACTER = 10,
    SUBCHARACTER,
    ENEMY,
    ENEMY_PART,
    ITEM,
    BOSS,
    PROJECTILE,
    WEAPONPARTS,    // 무기장착
    DUMMY_COLLISION,
    BIG_ENEMY,
    ITEM_COLLISION,
    CHARACTER_P,
    ENEMY_P,
    DESTROYALL_P,
    NEUTRAL_P,
    ENEMY_SUMMON,
    SUB_WEAPON,
    CHARACTER = MAINCHARACTER,  // layer of the main character's body
    MAP = ITEM_COLLISION        // layer of the character's item-pickup collider, which bodies ignore
    
}
/// <summary>
/// TOTAL is 3, the count of the real properties above it, so it can size an array indexed by
/// property.
/// </summary>
public enum eUnitProperty
{
    NORMAL = 0, //일반
    BLUE,       //파랑
    RED,        //적색
    TOTAL,
    NONE = NORMAL,  // no colour: index 0, below every colour
    ALL = NORMAL,   // hit evenly by every colour
    MAX = TOTAL
}
public enum eSkillType
{
    PASSIVE = 0,
    ACTIVE
}
/// <summary>
/// Every value after NONE is an implicit ordinal, so LIONVOICE is 1 and each later skill is one
/// more. Adding skills only at the end keeps existing numbers stable.
/// </summary>
public enum eSKILL
{
    NONE = 0,
    LIONVOICE,
    GIGANTFIST,
    COIN_1,
    COIN_10,
    FUEL_RECOVER,
    WIDE_LASER,
    ATK_UP,
    MAGNETIC,
    ATKPOW_UP,
    ATKSPEED_UP,
    TRIGGER_SUICIDE,
    TRIGGER_SPLIT,
    TRIGGER_SHIELD,
    SCALE_UP,
    RANGE_EXPLOSION,
    SELF_COPY,
    MAKE_SHIELD,
    KRAKEN01,
    KRAKEN02,
    KRAKEN03,
    KRAKEN04,
    H280_01,
    H280_02,
    H280_03,
    SCORE,
    TRIGGER_BODYRUSH,
    BODY_RUSH,
    BLOOD_SHADOW,
    EAGLE_EYES,
    FULL_POWER,
    HE280R_TRANSFORM,
    HE280R_CANNON,
    HE280R_ROLLING,
    MAGNETIC_UP,
    GIANTMANTIS_01,
    GIANTMANTIS_02,
    GIANTMANTIS_03,
    GIANTMANTIS_04,
    GIANTMANTIS_05,
    GIANTMANTIS_06,
    GIANTMANTIS_07,
    GIANTMANTIS_08,
    GIANTMANTIS_09,
    WILDBEETLE_01,
    WILDBEETLE_02,
    WILDBEETLE_03,
    WILDBEETLE_04,
    WILDBEETLE_05,
    WILDBEETLE_06,
    WILDBEETLE_07,
    WILDBEETLE_08,
    WILDBEETLE_09,
    HE280R_CANNON3,
    BUY_FULL_LEVELUP,
    BUY_SHIELD,
    BUY_SCOREBONUS,
    UPGRADE_LV2,
    UPGRADE_LV3,
    UPGRADE_LV4,
    TRIGGER_BOMBER_CROSS,
    BATTLESHIP_FRONT_READY,
    BATTLESHIP_MIDDLE_READY,
    BATTLESHIP_END_READY,
    BATTLESHIP_SUMMONENEMY_01,
    BATTLESHIP_SUMMONENEMY_02,
    KINGBLADE,
    GUILTYDRAGON,
    BATTLESHIP_CANNON_LASER,
    WP_ABSORBER_SKILL,
    GUID_BODY_RUSH,
	STAR_MAGNETIC_BUFF,
	STAR_SCORE_BUFF,
    HE280R_RIFLE01,
    HE280R_RIFLE02,
    HE280R_RIFLE03,
    HE280R_RIFLE04,
    DOOMGUARD_HEAD_CANNON,
    NO_DAMAGE_SHIELD,
    UPGRADE     // item skill: raises the held upgrade buff one stage (Item.UseItemSkill)
}
/// <summary>
/// Skill states with a side effect on contact: STUN is the Wild Beetle horn-body charge.
/// </summary>
public enum eSkillState
{
    STUN = (int)eSKILL.WILDBEETLE_04
}
/// <summary>
/// Unity layer numbers; they match the eUnitType numbers of the same units.
/// </summary>
public enum eLAYER
{
    ENEMY = (int)eUnitType.ENEMY,
    ENEMY_PART = (int)eUnitType.ENEMY_PART,
    BOSS = (int)eUnitType.BOSS,
    BULLET = (int)eUnitType.PROJECTILE,        // a projectile that keeps its own layer
    BIG_ENEMY = (int)eUnitType.BIG_ENEMY,
    PLAYER_BULLET = (int)eUnitType.CHARACTER_P,
    ENEMY_BULLET = (int)eUnitType.ENEMY_P,
}
/// <summary>
/// Slots of AccountData itemData.shopItem.
/// </summary>
public enum ShopItemType
{
    MaxPower = 0,
    Defence1 = 1,
}
/// <summary>
/// String-table keys, passed to DataManager.GetString by name.
/// </summary>
public enum eStringTable
{
    ST_SETTING_0000001,
    ST_SETTING_0000002,
    ST_SETTING_0000003,
    ST_SETTING_0000005,
    ST_SETTING_0000006,
    ST_PURCHASE_JEWEL_000003,
    ST_ABOUT_0000001_JS,
    ST_ABOUT_0000001_DX,
    ST_ABOUT_0000001_LT,
    ST_GAMEINSTRUCTION,
    ST_PIOLOT_UPGRADE_000011,
    ST_PIOLOT_UPGRADE_000012,
}
public enum eUnitState
{
    NONE,
    STUN,
    RUSH,
    INVINCIBLE
}
public enum eWeaponLaunchType
{
    NONE = 0,
    NORMAL,             // 일반 직선
    TARGETED,		    //직선 유도탄
    BUCKSHOT,
    LASER_BEAM,         //레이져
    LASER_BEAM_TARGETED,
    CASTING,            //캐스팅스킬
    ACTION_SLOT,
};
public enum eWeaponShotType
{
    NONE,
    SKIP,       //딜레이
    CONTINUE,   //연속
};

public enum eWeaponPartsType
{
    NONE,           //파츠 일반
    WEAPON_SHOT,    //스킬
    ROTATION_SHIELD //방어막
}

namespace GlobalData
{
    public enum IN_MAINMENU_STEP {
        NONE = 0,
        INLOBBY,
        INSTAGE
    }
    
    public enum MAINMENU_STEP {
       NONE = 0,
       LOBBY,
       GO_STAGESELECT,
       OPEN_UPGRADEPOPUP,
       OPEN_PACKAGEPOPUP
    }
    /// <summary>
    /// Steps are sparse (0, 3, 6, 8), so they are not consecutive indices: SUBCHAR_EQUIP is 3, not
    /// 1.
    /// </summary>
    public enum TUTORIAL_STEP
    {
        MAINCHAR_EQUIP = 0,
        SUBCHAR_EQUIP = 3,
        UPGRADE = 6,
        BOSSRAID = 8,
    }
    /// <summary>
    /// NONE is -1, so the real grades start at 0 and TOTAL (4) equals their count.
    /// </summary>
    public enum eBossRaidGrade {
        NONE = -1,
        S_GRADE=0,
        A_GRADE,
        B_GRADE,
        C_GRADE,
        TOTAL,
        MAX_GRADE = TOTAL

    }

    /// <summary>
    /// NONE is 0, so a default-valued field means no grade; the named grades run from 1 to 4.
    /// </summary>
    public enum eStageClearGrade {
        NONE = 0,
        EXCELLENT = 1,
        NICE = 2,
        CLEAR = 3,
        MISS = 4
    };

    /// <summary>
    /// No member is 0, so a default LanguageType holds an unnamed value.
    /// </summary>
    public enum LanguageType {
        KOREAN = 1, CHINESE = 2
    };

    public enum eMoneyType {
        COIN = 0,
        JEWEL,
        CASH
    }

    public enum eSceneType {
        NONE = 0,
        INIT_SCENE,
        MAINUI_SCENE,
        INGAME_SCENE,
        TUTORIALGAME_SCENE
    }
}

namespace AccountData
{
    /// <summary>
    /// None is last, so a default PlayerMode is StageMode.
    /// </summary>
    public enum PlayerMode
    {
        StageMode = 0,
        BossMode,
        None
    }
}

namespace NetData
{
    public enum DownloadResult
    {
        Success = 0,
        TimeOut,
        Error
    }
    /// <summary>
    /// Codes are implicit ordinals from login = 0 to gs = 14, so reordering changes the number each
    /// one sends.
    /// </summary>
    public enum OptCode {
        login = 0,                  //로그인  
        hb,
        cn,
        ga,                          // get account
        uus,                         // update user stage
        ucui,                        // update create user item
        uaui,                        // update account item
        ucs,
        uas,
        ra,
        gsi,      						// get stage item
        gci,      						// get character item
        gai,      						// get account item
        gsd,      						// get stage data
        gs
    };
}

namespace tk2dRuntime
{
	/// <summary>
	/// Pairs a check of whether the implementer depends on a given sprite collection with a method
	/// that rebuilds it.
	/// </summary>
	public interface ISpriteCollectionForceBuild 
	{
		bool UsesSpriteCollection( tk2dSpriteCollectionData spriteCollection );
		void ForceBuild();
	}
};

/// <summary>
/// The flags occupy bits 24 to 26 of an int and leave the low 24 bits free. Combined, FlipX | Rot90
/// is 0x05000000.
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
    None =          0,
    FlipX =         0x01000000,
    FlipY =         0x02000000,
    Rot90 =         0x04000000
}

namespace FSM
{
    /// <summary>
    /// Built-in kinds take implicit values 0 to 8. CustomAction is pinned at 99, so adding
    /// built-ins before it leaves its number unchanged.
    /// </summary>
    public enum ActionType
    {
        [FSM.ClassType(typeof(FSM.BaseAction))]
        Base,
        [FSM.ClassType(typeof(FSM.MethodCallAction))]
        MethodCall,

        //행동
        [FSM.ClassType(typeof(FSM.SetAnimatorValueAction))]
        SetAnimatorValue,
        [FSM.ClassType(typeof(FSM.ValueAction))]
        SetMachineValueAction,
        [FSM.ClassType(typeof(FSM.ValueCalculationAction))]
        Calculation,
        [FSM.ClassType(typeof(FSM.ColliderAction))]
        Collider,
        [FSM.ClassType(typeof(FSM.StateGroupEnableAction))]
        StateGroupEnable,
        [FSM.ClassType(typeof(StateGroupEnableToLayerAction))]
        StateGroupEnableToLayer,
        [FSM.ClassType(typeof(FSM.MoveAction))]
        Move,
        [FSM.ClassType(typeof(FSM.CustomAction))]
        CustomAction = 99,
    }

    /// <summary>
    /// Uses the same layout as ActionType: built-ins run from 0 to 4 and CustomCondition stays at
    /// 99.
    /// </summary>
    public enum ConditionType
    {
        [FSM.ClassType(typeof(FSM.BaseCondition))]
        Base,
        [FSM.ClassType(typeof(FSM.ValueCompareCondition))]
        ValueCompare,
        [FSM.ClassType(typeof(FSM.HitCountCondition))]
        HitCountCompare,
        [FSM.ClassType(typeof(FSM.MethodCallCondition))]
        MethodCall,
        [FSM.ClassType(typeof(FSM.DiceCondition))]
        Dice,
        [FSM.ClassType(typeof(FSM.CustomCondition))]
        CustomCondition = 99,
    }


    /// <summary>
    /// Marked serializable so Unity can store it inside other serialized objects.
    /// </summary>
    [System.Serializable]
    public struct HashCodePair
    {
        [UnityEngine.SerializeField]
        public int hashKey;
    }

    public enum PathType
    {
        Position,
        Rotation,
        Scale
    }
}

namespace UnityEngine
{
	/// <summary>
	/// Declared inside the UnityEngine namespace, so any file that imports that namespace sees it
	/// with no extra using directive.
	/// </summary>
	public enum Channel
	{
		联通主包 = 0,
		三网主包 = 1,
        小米渠道 = 2,
		None = -1,
	}
}
namespace MaterialMotion
{
    public enum MotionPropertyType
    {
        Color,
        Vector,
        Float,
        Range,
        TexEnv,
    }

    public enum TextureMotionType
    {
        scroll,
        scale,
        flipbook,
    }
}
