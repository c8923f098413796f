/// <summary>
/// This skill state machine over eSKILL builds the concrete state object for each skill value and
/// stores it in TGameFSM's cache. InitState creates a state only when none is cached for that
/// skill. WIDE_LASER and ATK_UP are the exceptions: they get a fresh object every time, which
/// replaces the cached one. CreateNewState maps each known value to its state class; an unmapped
/// value is logged as an error and gets a plain TSkillState. If the new state has no gameSound, it
/// borrows the sound from the tutorial or in-game scene manager that matches the current scene
/// type, when that manager exists.
/// </summary>
public class SkillFSM : TGameFSM<eSKILL>
{
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public SkillFSM()
	{

	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public override void InitState(eSKILL state)
	{
		if (m_initState.ContainsKey(state) == true && state != eSKILL.WIDE_LASER && state != eSKILL.ATK_UP) return;
		m_initState[state] = CreateNewState(state);
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public TSkillState<eSKILL> CreateNewState(eSKILL state)
	{
		TSkillState<eSKILL> skillOb = null;
		switch (state)
		{
			case eSKILL.LIONVOICE: skillOb = new LionVoiceState(); break;
			case eSKILL.GIGANTFIST: skillOb = new GigantFistState(); break;
			case eSKILL.COIN_1: skillOb = new OneCoinState(); break;
			case eSKILL.COIN_10: skillOb = new TenCoinState(); break;
			case eSKILL.FUEL_RECOVER: skillOb = new FuelRecoverState(); break;
			case eSKILL.WIDE_LASER: skillOb = new WideLaserState(); break;
			case eSKILL.ATK_UP: skillOb = new AtkUpState(); break;
			case eSKILL.MAGNETIC: skillOb = new MagneticState(); break;
			case eSKILL.ATKPOW_UP: skillOb = new AtkPowUpState(); break;
			case eSKILL.ATKSPEED_UP: skillOb = new AtkSpeedUpState(); break;
			case eSKILL.FULL_POWER: skillOb = new FullPowerState(); break;
			case eSKILL.UPGRADE_LV2: skillOb = new UpgradeLv2State(); break;
			case eSKILL.UPGRADE_LV3: skillOb = new UpgradeLv3State(); break;
			case eSKILL.UPGRADE_LV4: skillOb = new UpgradeLv4State(); break;
			case eSKILL.MAGNETIC_UP: skillOb = new MagneticUpState(); break;
			case eSKILL.BUY_FULL_LEVELUP: skillOb = new BuyFullLevelUpState(); break;
			case eSKILL.BUY_SHIELD: skillOb = new BuyShieldState(); break;
			case eSKILL.BUY_SCOREBONUS: skillOb = new BuyScoreBonusState(); break;
			case eSKILL.NO_DAMAGE_SHIELD: skillOb = new NoDamageShieldState(); break;
			case eSKILL.STAR_MAGNETIC_BUFF: skillOb = new StarMagneticBuffState(); break;
			case eSKILL.STAR_SCORE_BUFF: skillOb = new StarScoreBuffState(); break;
			case eSKILL.TRIGGER_SUICIDE: skillOb = new TriggerSuicideState(); break;
			case eSKILL.TRIGGER_SPLIT: skillOb = new TriggerSplitState(); break;
			case eSKILL.TRIGGER_SHIELD: skillOb = new TriggerShieldState(); break;
			case eSKILL.TRIGGER_BOMBER_CROSS: skillOb = new TriggerBomberCrossState(); break;
			case eSKILL.SCALE_UP: skillOb = new ScaleUpState(); break;
			case eSKILL.RANGE_EXPLOSION: skillOb = new RangeExplosionState(); break;
			case eSKILL.SELF_COPY: skillOb = new SelfCopyState(); break;
			case eSKILL.MAKE_SHIELD: skillOb = new MakeShieldState(); break;
			case eSKILL.KRAKEN01: skillOb = new Kraken01State(); break;
			case eSKILL.KRAKEN02: skillOb = new Kraken02State(); break;
			case eSKILL.KRAKEN03: skillOb = new Kraken03State(); break;
			case eSKILL.KRAKEN04: skillOb = new Kraken04State(); break;
			case eSKILL.H280_01: skillOb = new H280_01State(); break;
			case eSKILL.H280_03: skillOb = new H280_03State(); break;
			case eSKILL.HE280R_TRANSFORM: skillOb = new HE280R_TransformState(); break;
			case eSKILL.HE280R_RIFLE01: skillOb = new HE280R_Rifle01State(); break;
			case eSKILL.HE280R_RIFLE02: skillOb = new HE280R_Rifle02State(); break;
			case eSKILL.HE280R_RIFLE03: skillOb = new HE280R_Rifle03State(); break;
			case eSKILL.HE280R_RIFLE04: skillOb = new HE280R_Rifle04State(); break;
			case eSKILL.HE280R_CANNON: skillOb = new HE280R_CannonState(); break;
			case eSKILL.HE280R_CANNON3: skillOb = new HE280R_Cannon3State(); break;
			case eSKILL.HE280R_ROLLING: skillOb = new HE280R_RollingState(); break;
			case eSKILL.GIANTMANTIS_01: skillOb = new GiantMantis_01State(); break;
			case eSKILL.GIANTMANTIS_02: skillOb = new GiantMantis_02State(); break;
			case eSKILL.GIANTMANTIS_03: skillOb = new GiantMantis_03State(); break;
			case eSKILL.GIANTMANTIS_04: skillOb = new GiantMantis_04State(); break;
			case eSKILL.WILDBEETLE_01: skillOb = new WidleBeetle_01State(); break;
			case eSKILL.WILDBEETLE_02: skillOb = new WidleBeetle_02State(); break;
			case eSKILL.WILDBEETLE_03: skillOb = new WidleBeetle_03State(); break;
			case eSKILL.WILDBEETLE_04: skillOb = new WidleBeetle_04State(); break;
			case eSKILL.SCORE: skillOb = new ScoreState(); break;
			case eSKILL.TRIGGER_BODYRUSH: skillOb = new TriggerBodyRushState(); break;
			case eSKILL.BODY_RUSH: skillOb = new BodyRushState(); break;
			case eSKILL.BLOOD_SHADOW: skillOb = new BloodShadowState(); break;
			case eSKILL.EAGLE_EYES: skillOb = new EagleEyesState(); break;
			case eSKILL.BATTLESHIP_FRONT_READY: skillOb = new BattleShipFrontReadyState(); break;
			case eSKILL.BATTLESHIP_MIDDLE_READY: skillOb = new BattleShipMiddleReadyState(); break;
			case eSKILL.BATTLESHIP_END_READY: skillOb = new BattleShipEndReadyState(); break;
			case eSKILL.BATTLESHIP_SUMMONENEMY_01: skillOb = new BattleShipSummonEnemy01State(); break;
			case eSKILL.BATTLESHIP_SUMMONENEMY_02: skillOb = new BattleShipSummonEnemy02State(); break;
			case eSKILL.KINGBLADE: skillOb = new KingBladeSkill(); break;
			case eSKILL.GUILTYDRAGON: skillOb = new GuiltyDragonSkill(); break;
			case eSKILL.BATTLESHIP_CANNON_LASER: skillOb = new BattleShipCannonLaserState(); break;
			case eSKILL.WP_ABSORBER_SKILL: skillOb = new WPAbsorberSkillState(); break;
			case eSKILL.GUID_BODY_RUSH: skillOb = new GuidBodyRushState(); break;
			case eSKILL.DOOMGUARD_HEAD_CANNON: skillOb = new DoomGuardHeadCannonState(); break;

			default:
				LogManager.Instance.Log(LogManager.eLogType.ERROR, "[SkillFSM::CreateNewState]Unknow state : " + state + "(" + (int)state + ")", "Log.txt", true);
				skillOb = new TSkillState<eSKILL>();
				break;
		}
		if (skillOb.gameSound == null)
		{
			if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
			{
				if (TutorialGameSceneManager.Instance != null)
				{
					skillOb.gameSound = TutorialGameSceneManager.Instance.gameSound;
				}
			}
			else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
			{
				if (GameSceneManager.Instance != null)
				{
					skillOb.gameSound = GameSceneManager.Instance.gameSound;
				}
			}
		}
		return skillOb;
	}
}
