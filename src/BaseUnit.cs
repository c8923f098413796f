/*
 * Holds one game unit's runtime state on a Unity object: values on its FSM state machine, a skill
 * FSM, a hit-flash color effect, a colored property effect and material, a list of active buffs
 * and a single current unit state such as stun. InitInstance caches the manager singletons and has
 * to run before Init and before stun, effect or removal calls, because several of those use the
 * cached managers without a null check. Init wires the state machine to the group named by aiName,
 * resets the unit state and creates the skill FSM for every unit type except projectiles and
 * items. Damage goes through HarmDamage, which can scale it by an enemy shield and then lets the
 * buff state react. Several removal paths clear effects, buffs, state and skills, set life to 0
 * and release the state machine; they differ in whether the object is deactivated, the unit
 * manager entry is removed and the stun spark is stopped.
 */
using FSM;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.DataTable;

/// <summary>
/// Awake relies on this attribute so that GetComponent&lt;StateMachine&gt; finds a component when
/// none was assigned.
/// </summary>
[RequireComponent(typeof(FSM.StateMachine))]
public class BaseUnit : MonoBehaviour
{
    /// <summary>
    /// Only one state is held at a time; SetUnitState overwrites both the state and its arguments.
    /// </summary>
    public struct UnitStateData
    {
        public eUnitState state;
        public object[] arg;
    }

    // state
    private UnitStateData unitState;

    // skill
    private SkillFSM skillFSM;

    // hit effect
    private HitEffect hitEffect;

    // baise
    private GameInfo gameInfo;

    // move
    public MovableObject mover;

    // state machine
    public StateMachine stateMachine;

    // unit property
    public eUnitType unitType;

    // property effect
    public Material[] propertyMaterials = new Material[(int)eUnitProperty.MAX];
    /// <summary>
    /// Used as the same x, y and z scale of the property effect in both SetPropertyEffect and
    /// ChangeUnitProperty.
    /// </summary>
    public float propertyEffectScale = 1.0f;

    /// <summary>
    /// Handle of the property effect now playing; InitPorpertyEffect stops it and sets it to null
    /// before a new one is started.
    /// </summary>
    private Effect propertyEffect;
    /// <summary>
    /// Indexed by eUnitProperty; the names are written again on every play, and the NONE slot stays
    /// empty.
    /// </summary>
    private string[] propertyEffectName = new string[(int)eUnitProperty.MAX];
    public eUnitProperty property;
    public Renderer materialRenderer;

    // buff
    private LinkedList<eSKILL> buffType = new LinkedList<eSKILL>();
    /// <summary>
    /// Its CheckBuff runs after every damage that HarmDamage applies; Init recreates it if it is
    /// null.
    /// </summary>
    private BuffState buffState = new BuffState();

    private float skillActTime = 0.0f;
    private int skillActDamage = 0;

    /// <summary>
    /// Init sets this back to 0 on every (re)initialisation.
    /// </summary>
    private int protectedDamage = 0;
    public float moveSpeed;

    /// <summary>
    /// Name of the state group to run; when it equals string.Empty, SetStateMachine and
    /// SetStateMachineByPath do nothing.
    /// </summary>
    public string aiName;

    public Animator unitObject;

    /// <summary>
    /// SetStun stops the previous spark before starting a new one, so at most one spark is started
    /// per stun.
    /// </summary>
    private Effect stunSparkEffect;

    // manager
    protected UnitManager unitManagerInstance;
    /// <summary>
    /// These manager references stay null until InitInstance runs.
    /// </summary>
    protected HFEffectManager hfEffectManagerInstance;
    protected UnitControlManager unitControlManagerInstance;
    protected DataManager dataManagerInstance;
    protected TutorialGameSceneManager tutorialGameSceneManagerInstance;
    protected GameSceneManager gameSceneManagerInstance;
    protected StageManager stageManagerInstance;
    protected InputManager inputManagerInstance;

    /// <summary>
    /// Picked from the scene manager that matches the current scene type; stays null for any other
    /// scene.
    /// </summary>
    protected GameSound gameSound;

	// linkedList
	public LinkedListNode<BaseUnit> listNodeFromStage;

	/// <summary>
	/// The struct is returned by value, so changing the copy does not change the unit; use
	/// SetUnitState or ClearUnitState.
	/// </summary>
	public UnitStateData UnitState
	{
		get
		{
			return unitState;
		}
	}

	/// <summary>
	/// Returns the live list, so changes made by a caller show up in CheckShield and AddBuff.
	/// </summary>
	public LinkedList<eSKILL> BuffType
	{
		get
		{
			return buffType;
		}
	}

	public HitEffect GetHitEffect
	{
		get
		{
			return hitEffect;
		}
	}

	public GameInfo GetGameInfo
	{
		get
		{
			return gameInfo;
		}

		set
		{
			gameInfo = value;
		}
	}

	public float AtkPower
	{
		get; set;
	}

	public float SkillActTime
	{
		get
		{
			return skillActTime;
		}
		set
		{
			skillActTime = value;
		}
	}

	public int SkillActDamage
	{
		get
		{
			return skillActDamage;
		}
		set
		{
			skillActDamage = value;
		}
	}

	public int ProtectedDamage
	{
		get
		{
			return protectedDamage;
		}

		set
		{
			protectedDamage = value;
		}
	}

	public Effect StunSparkEffect
	{
		get
		{
			return stunSparkEffect;
		}

		set
		{
			stunSparkEffect = value;
		}
	}

	/// <summary>
	/// Fills the state machine and mover from this object only if they were not set in the
	/// inspector.
	/// </summary>
	private void Awake()
    {
        if (stateMachine == null)
        {
            stateMachine = GetComponent<StateMachine>();
        }

        if (mover == null)
        {
            mover = GetComponent<MovableObject>();
        }
    }

    public void InitInstance()
    {
        unitManagerInstance = UnitManager.Instance;
        hfEffectManagerInstance = HFEffectManager.Instance;
        unitControlManagerInstance = UnitControlManager.Instance;
        dataManagerInstance = DataManager.Instance;
        tutorialGameSceneManagerInstance = TutorialGameSceneManager.Instance;
        gameSceneManagerInstance = GameSceneManager.Instance;
        stageManagerInstance = StageManager.Instance;
        inputManagerInstance = InputManager.Instance;

        // gameSound is only looked up while it is still null, so once found it is kept for later
        // InitInstance calls.
        if (gameSound == null)
        {
            if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (tutorialGameSceneManagerInstance != null)
                {
                    if (tutorialGameSceneManagerInstance.gameSound != null)
                    {
                        gameSound = tutorialGameSceneManagerInstance.gameSound;
                    }
                }
            }
            else if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (gameSceneManagerInstance != null)
                {
                    if (gameSceneManagerInstance.gameSound != null)
                    {
                        gameSound = gameSceneManagerInstance.gameSound;
                    }
                }
            }
        }
    }

    public void Init(GameInfo info)
    {
        // Unity objects compare equal to null once destroyed, so this keeps Init from touching a
        // destroyed unit.
        if (gameObject == null)
        {
            return;
        }

        gameInfo = info;

        // state machine
        SetStateMachine();

        ClearUnitState();

        // property
        if (unitType == eUnitType.ENEMY)
        {
            SetPropertyEffect();
        }

        // skill state machine
        if (unitType == eUnitType.PROJECTILE || unitType == eUnitType.ITEM)
        {
            skillFSM = null;
        }
        else if (skillFSM == null)
        {
            skillFSM = new SkillFSM();
        }

        if (buffState == null)
        {
            buffState = new BuffState();
        }

        // InitHitEffect builds the hit effect only the first time, so reinitialising a reused unit
        // keeps the same one.
        InitHitEffect();

        protectedDamage = 0;
    }

    /// <summary>
    /// Registers CallDisAppear as a callable handler, adds the aiName group, then stores each path
    /// of the group's PathSystem under its hash key so that state actions can find it; with no
    /// PathSystem, the handler and group are still added.
    /// </summary>
    public void SetStateMachineByPath()
    {
        if (aiName == string.Empty)
        {
            return;
        }

        // Keys are made with string.GetHashCode, so any reader must hash the same string the same
        // way.
        stateMachine.SetObjectValue("CallDisAppear".GetHashCode(), new MethodCallAction.OnMethodHandler(CallDisAppear));

        stateMachine.AddGroup(aiName);
        StateGroup group = stateMachine.FindStateGroup(aiName);
        PathSystem path = group.GetComponent<PathSystem>();
        if (path == null)
        {
            return;
        }

        // The count comes from pathIndexList while each entry is fetched through GetPath with the
        // same index.
        for (int i = 0; i < path.pathIndexList.Count; ++i)
        {
            Path data = path.GetPath(i);
            stateMachine.SetObjectValue(data.key.hashKey, data);
        }
    }

    /// <summary>
    /// Returns early when a hit effect exists, so the color setup runs once per unit object.
    /// </summary>
    private void InitHitEffect()
    {
        if (hitEffect != null)
        {
            return;
        }

        hitEffect = new HitEffect();
        hitEffect.Owner = this;
        hitEffect.InitColorEffect();
    }

    public void SetHitEffectColor()
    {
        if (hitEffect == null)
        {
            return;
        }

        hitEffect.SetHitColor();
    }

    public void ReturnHitEffectColor()
    {
        if (hitEffect == null)
        {
            return;
        }

        hitEffect.ColorReturn();
    }

    /// <summary>
    /// Reached through the state machine handler registered in SetStateMachineByPath; stun is
    /// cleared before ClearUnitState because CheckUnitState reads the state that ClearUnitState
    /// resets.
    /// </summary>
    public void CallDisAppear()
    {
        if (hitEffect != null)
        {
            hitEffect.ColorReturn();
        }

        // 스턴에 걸려있을 경우 스턴 효과 제거
        if (CheckUnitState(eUnitState.STUN))
        {
            SetStun(false);
        }

        // 프로퍼티 제거
        InitPorpertyEffect();

        ClearUnitState();
        RemoveAllBuff();

        RemoveSkill();

        // The object is deactivated before the unit manager drops it and before life is set to 0.
        gameObject.SetActive(false);

        unitManagerInstance.Remove(unitType, this);

        if (gameInfo != null)
        {
            gameInfo.life = 0;
        }

        // 실제 릴리즈는 이벤트 리스트에 있기때문에 이후 업데이트에 사용되지않는다.
        stateMachine.Release();
    }

    /// <summary>
    /// Writes this unit and its move speed into the state machine, and for enemy types resets Stun
    /// and, for colored units, registers ChangeUnitProperty; the group is added only when absent,
    /// so a repeated Init does not add it twice.
    /// </summary>
    private void SetStateMachine()
    {
        if (aiName == string.Empty)
        {
            return;
        }

        stateMachine.SetMonoValue("Unit".GetHashCode(), this);
        stateMachine.SetFloatValue("MoveSpeed".GetHashCode(), moveSpeed);

        if (unitType == eUnitType.ENEMY || unitType == eUnitType.ENEMY_PART
            || unitType == eUnitType.ENEMY_SUMMON)
        {
            stateMachine.SetBoolValue("Stun".GetHashCode(), false);

            // Only units with a property above NONE can be recolored by the state machine.
            if (property > eUnitProperty.NONE)
            {
                stateMachine.SetObjectValue("ChangeUnitProperty".GetHashCode(), new MethodCallAction.OnMethodHandler(ChangeUnitProperty));
            }
        }

        if (stateMachine.FindStateGroup(aiName) == null)
        {
            stateMachine.AddGroup(aiName);
        }
    }

    /// <summary>
    /// Reports false both when there is no state machine and when the named group is not on it.
    /// </summary>
    private bool IsStateMachineGroup(string groupName)
    {
        if (stateMachine == null)
        {
            return false;
        }

        if (stateMachine.FindStateGroup(groupName) == null)
        {
            return false;
        }

        return true;
    }

    // ==================================================================================================================
    // property start
    private void InitPorpertyEffect()
    {
        // Nothing to stop when no effect is playing or the effect manager has not been cached yet.
        if (propertyEffect == null || hfEffectManagerInstance == null)
        {
            return;
        }

        hfEffectManagerInstance.StopEffect(propertyEffect);
        propertyEffect = null;
    }

    /// <summary>
    /// Starts the effect for the current property on the model, replacing any earlier effect; NONE
    /// or a missing model leaves things as they are.
    /// </summary>
    private void SetPropertyEffect()
    {
        if (property == eUnitProperty.NONE)
        {
            return;
        }

        if (unitObject == null)
        {
            return;
        }

        InitPorpertyEffect();

        propertyEffectName[(int)eUnitProperty.NONE] = string.Empty;
        propertyEffectName[(int)eUnitProperty.BLUE] = "FX_Property_Blue";
        propertyEffectName[(int)eUnitProperty.RED] = "FX_Property_Red";

        int index = (int)property;
        Vector3 pos = unitObject.transform.position;
        // The effect is placed 50 units lower in z than the model and attached to the model's
        // transform.
        pos.z -= 50.0f;
        propertyEffect = hfEffectManagerInstance.PlayEffect(
                propertyEffectName[index], false, unitObject.transform, pos, Vector3.zero, new Vector3(propertyEffectScale, propertyEffectScale, propertyEffectScale));
    }
    // property end
    // ==================================================================================================================

    // buff 중이라면 무시
    public int CheckShield(int damage)
    {
        // Shield scaling applies only to ENEMY units that have MAKE_SHIELD in the buff list and
        // whose active skill is MAKE_SHIELD; all other cases return the damage unchanged.
        if (buffType.Contains(eSKILL.MAKE_SHIELD) && unitType == eUnitType.ENEMY)
        {
            Enemy enemy = (Enemy)this;
            if (enemy == null)
            {
                return damage;
            }

            if (enemy.Skill == null)
            {
                return damage;
            }

            if (enemy.Skill.SkillState != (int)eSKILL.MAKE_SHIELD)
            {
                return damage;
            }

            // The shield row is found through the first Arg2 value of the enemy's active skill,
            // and its own Arg2[0] is the damage factor.
            ST_SKILL skillData = dataManagerInstance.GetSkillTable((int)enemy.Skill.Arg2[0]);
            if (skillData == null)
            {
                return damage;
            }

            // The cast to int drops the fraction: 100 damage with a factor of 0.3 gives 30, and 7
            // damage with 0.5 gives 3.
            damage = (int)(damage * skillData.Arg2[0]);
        }

        return damage;
    }

    /// <summary>
    /// An empty name or the current name changes nothing; otherwise the current machine is released
    /// and rewired to the new group through SetStateMachine.
    /// </summary>
    public void ChangeStateMachine(string name)
    {
        if (name == string.Empty || name == aiName)
        {
            return;
        }

        stateMachine.Release();
        // GetComponent returns the StateMachine on this object, so the same component is reused
        // after its release.
        stateMachine = GetComponent<StateMachine>();

        aiName = name;

        SetStateMachine();
    }

    /// <summary>
    /// Puts back the material for the current property; NONE, values from MAX up, or a missing
    /// material leave the renderer as it is.
    /// </summary>
    public void ResetMaterial()
    {
        if (unitObject == null)
        {
            return;
        }

        if ((int)property >= (int)eUnitProperty.MAX)
        {
            return;
        }

        if ((int)property == (int)eUnitProperty.NONE)
        {
            return;
        }

        if (propertyMaterials == null)
        {
            return;
        }

        int index = (int)property;
        if (propertyMaterials[index] == null)
        {
            return;
        }

        materialRenderer.material = propertyMaterials[index];
    }

    /// <summary>
    /// Called by the state machine through the registered handler; the target property is read from
    /// the int value stored under "changeProperty".
    /// </summary>
    public void ChangeUnitProperty()
    {
        if ((int)property >= (int)eUnitProperty.MAX)
        {
            return;
        }

        if (propertyMaterials == null)
        {
            return;
        }

        if (propertyMaterials[(int)property] == null)
        {
            return;
        }

        if (unitObject == null)
        {
            return;
        }

        if (materialRenderer == null)
        {
            return;
        }

        int changeIndex = stateMachine.GetIntValue("changeProperty".GetHashCode());
        // A target of NONE, MAX or higher, or one with no material, cancels the change and leaves
        // the current property.
        if (changeIndex >= (int)eUnitProperty.MAX || changeIndex == (int)eUnitProperty.NONE || propertyMaterials[changeIndex] == null)
        {
            return;
        }

        // 얼굴, 테투리 변경
        property = (eUnitProperty)changeIndex;
        materialRenderer.material = propertyMaterials[changeIndex];

        // 이펙트 변경
        InitPorpertyEffect();

        propertyEffectName[(int)eUnitProperty.NONE] = string.Empty;
        propertyEffectName[(int)eUnitProperty.BLUE] = "FX_Property_Blue";
        propertyEffectName[(int)eUnitProperty.RED] = "FX_Property_Red";

        // Same placement as SetPropertyEffect; the extra tag effect below sits 10 units further
        // down in z at scale 0.15.
        Vector3 pos = unitObject.transform.position;
        pos.z -= 50.0f;
        propertyEffect = hfEffectManagerInstance.PlayEffect(
                propertyEffectName[changeIndex], false, unitObject.transform, pos, Vector3.zero, new Vector3(propertyEffectScale, propertyEffectScale, propertyEffectScale));

        // 이펙트
        pos.z -= 10.0f;
        hfEffectManagerInstance.PlayEffect("TagEffect", true, unitObject.transform, pos, Vector3.zero, new Vector3(0.15f, 0.15f, 0.15f));
    }

    /// <summary>
    /// The group name only gates the change; the speed is stored on the unit and in the shared
    /// MoveSpeed value.
    /// </summary>
    public void ChangeUnitMoveSpeed(string groupName, float speed)
    {
        if (!IsStateMachineGroup(groupName))
        {
            return;
        }

        moveSpeed = speed;
        stateMachine.SetFloatValue("MoveSpeed".GetHashCode(), moveSpeed);
    }

    /// <summary>
    /// Only the StateMachine component is disabled; the skill FSM keeps running if something still
    /// calls PrevUpdate or PostUpdate.
    /// </summary>
    public virtual void Puse()
    {
        stateMachine.enabled = false;
    }

    public virtual void Resume()
    {
        stateMachine.enabled = true;
    }

    /// <summary>
    /// Inactive, sub-character, info-less or already dead units take no damage; life is not
    /// clamped, so it can go below 0.
    /// </summary>
    public virtual void HarmDamage(int nDamage)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (unitType == eUnitType.SUBCHARACTER)
        {
            return;
        }

        if (gameInfo == null)
        {
            return;
        }

        if (gameInfo.life <= 0)
        {
            return;
        }

        nDamage = CheckShield(nDamage);		// 쉴드 체크
        // Worked case: life 50 and 100 damage with a 0.3 shield gives 30, leaving life 20.
        gameInfo.life -= nDamage;

        buffState.CheckBuff(this);
    }

    // forceDie는 이벤트릇에 추가되지 않아 다음 이벤트가 호출된 후 바로 사라지게 해야한다.
    // 이벤트릇에 추가된 이후 발생하였을 경우 예외처리 필요
    private void ReleaseData()
    {
        // 프로퍼티 제거
        InitPorpertyEffect();

        // Unlike CallDisAppear, this does not restore the hit color, clear stun or remove the unit
        // from the unit manager.
        ClearUnitState();
        RemoveAllBuff();

        // skill
        RemoveSkill();

        gameObject.SetActive(false);

        if (gameInfo != null)
        {
            gameInfo.life = 0;
        }

        // 실제 릴리즈는 이벤트 리스트에 있기때문에 이후 업데이트에 사용되지않는다.
        // gameInfo.life = 0 을 통해 stateMachine.SetUpdate(false)를 호출해주어 해결
        stateMachine.Release();
    }

    // 이벤트 리스트에 아직 추가되어지지 않은 상황
    // 이때 라이프타임 호출 시 아직 유닛이 생존한채로 있을 수 있기때문에
    // Release를 호출하여 이벤트 리스트에 추가되도록 한다.
    public void ForceDieByTimeLimit()
    {
        // The stun spark is not stopped on this path.
        ReleaseData();

        // 리스트에서 제거
        unitManagerInstance.Remove(unitType, this);
    }

    /// <summary>
    /// Only clears stun and its spark and sets life to 0; the object stays active and the state
    /// machine is not released here.
    /// </summary>
    public void ForceDieCharacter()
    {
        if (unitType == eUnitType.SUBCHARACTER)
        {
            return;
        }

        // 스턴에 걸려있을 경우 스턴 효과 제거
        if (CheckUnitState(eUnitState.STUN))
        {
            SetStun(false);
        }

        if (hfEffectManagerInstance != null)
        {
            hfEffectManagerInstance.StopEffect(stunSparkEffect);
        }

        ClearUnitState();

        if (gameInfo != null)
        {
            gameInfo.life = 0;
        }
    }

    public virtual void ForceDie()
    {
        if (unitType == eUnitType.SUBCHARACTER)
        {
            return;
        }

        if (unitType == eUnitType.ENEMY || unitType == eUnitType.BIG_ENEMY)
        {
            // The kill count is clamped to the created count; with 5 created and 5 killed, the
            // increment gives 6, which is set back to 5.
            ++stageManagerInstance.CurrentGroup.CurrentNode.KilledEnemyCount;

            if (stageManagerInstance.CurrentGroup.CurrentNode.CreatedEnemyCount < stageManagerInstance.CurrentGroup.CurrentNode.KilledEnemyCount)
            {
                stageManagerInstance.CurrentGroup.CurrentNode.KilledEnemyCount = stageManagerInstance.CurrentGroup.CurrentNode.CreatedEnemyCount;
            }
        }

        // 스턴에 걸려있을 경우 스턴 효과 제거
        if (CheckUnitState(eUnitState.STUN))
        {
            SetStun(false);
        }

        // Release is virtual, so a subclass override runs here.
        Release();
    }

    /// <summary>
    /// Runs ReleaseData, then removes the unit from the manager's list and stops the stun spark.
    /// </summary>
    public virtual void Release()
    {
        ReleaseData();

        // 리스트에서 제거
        unitManagerInstance.Remove(unitType, this);

        if (hfEffectManagerInstance != null)
        {
            hfEffectManagerInstance.StopEffect(stunSparkEffect);
        }

        if (stateMachine != null)
        {
            stateMachine.Release();
        }
    }

    /// <summary>
    /// Like Release, but the unit stays in the unit manager and the model reference is dropped, so
    /// later material and property calls return early.
    /// </summary>
    public void ReleaseAll()
    {
        ReleaseData();

        if (hfEffectManagerInstance != null)
        {
            hfEffectManagerInstance.StopEffect(stunSparkEffect);
        }

        if (stateMachine != null)
        {
            stateMachine.Release();
        }

        unitObject = null;
    }

    public void StateMachineRelease()
    {
        if (stateMachine != null)
        {
            stateMachine.Release();
        }
    }

    /// <summary>
    /// The skill is first registered with the control manager; if AddSkillToDic returns false, the
    /// skill FSM is not touched.
    /// </summary>
    public void InitSkill(ST_SKILL data)
    {
        if (data == null)
        {
            return;
        }

        if (!unitControlManagerInstance.AddSkillToDic(data))
        {
            return;
        }

        if (skillFSM == null)
        {
            return;
        }

        skillFSM.InitState((eSKILL)data.SkillState);
    }

    public void InitSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.InitState(state);
    }

    /// <summary>
    /// AddState is used here and AddStateImmediate by the UseSkillImmediate overloads.
    /// </summary>
    public void UseSkill(ST_SKILL skill)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddState((eSKILL)skill.SkillState, skill);
    }

    public void UseSkill(eSKILL state, params object[] arg)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddState(state, arg);
    }

    /// <summary>
    /// The skill is looked up by index in the control manager for the check and again for both
    /// state and data.
    /// </summary>
    public void UseSkill(int index)
    {
        if (unitControlManagerInstance.GetSkill(index) == null)
        {
            return;
        }

        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddState((eSKILL)unitControlManagerInstance.GetSkill(index).SkillState, unitControlManagerInstance.GetSkill(index));
    }

    public void UseSkillImmediate(eSKILL state, params object[] arg)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddStateImmediate(state, arg);
    }

    public void UseSkillImmediate(ST_SKILL skill)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddStateImmediate((eSKILL)skill.SkillState, skill);
    }

    public void UseSkillImmediate(int index)
    {
        if (unitControlManagerInstance.GetSkill(index) == null)
        {
            return;
        }

        if (skillFSM == null)
        {
            return;
        }

        skillFSM.AddStateImmediate((eSKILL)unitControlManagerInstance.GetSkill(index).SkillState, unitControlManagerInstance.GetSkill(index));
    }

    public bool IsExists(eSKILL state)
    {
        if (skillFSM == null)
        {
            return false;
        }

        return skillFSM.IsExists(state);
    }

    public bool CheckSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return false;
        }

        return skillFSM.CheckState(state);
    }

    /// <summary>
    /// True only when the given FSM is this unit's own skill FSM instance, by reference.
    /// </summary>
    public bool EqualsFSM(TGameFSM<eSKILL> fsm)
    {
        if (skillFSM == null)
        {
            return false;
        }

        return ReferenceEquals(fsm, skillFSM);
    }

    public TSkillState<eSKILL> GetSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return null;
        }

        return skillFSM.GetState(state);
    }

    public void RemoveSkillImmediate(eSKILL state)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.RemoveStateImmediate(state);
    }

    public void EndSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.EndSkill(state);
    }

    public void ReleaseSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.ReleaseSkill(state);
    }

    public void RemoveSkill(eSKILL state)
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.RemoveState(state);
    }

    /// <summary>
    /// Releases the skill FSM but keeps the object, so Init reuses it for the next life.
    /// </summary>
    public void RemoveSkill()
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.Release();
    }

    // unit state
    public void SetUnitState(eUnitState state, params object[] arg)
    {
        // Any new state replaces the previous one, and its arguments are stored as given.
        unitState.state = state;
        unitState.arg = arg;

        // For enemies and enemy parts, setting any state turns on stun and stops firing, whatever
        // the state is.
        if (unitType == eUnitType.ENEMY || unitType == eUnitType.ENEMY_PART)
        {
            SetStun(true);

            Enemy enemy = (Enemy)this;
            if (enemy != null)
            {
                enemy.SetFire(false);
            }
        }
    }

    /// <summary>
    /// Compares only with the single current state held in unitState.
    /// </summary>
    public bool CheckUnitState(eUnitState state)
    {
        if (unitState.state == state)
        {
            return true;
        }

        return false;
    }

    public void ClearUnitState()
    {
        unitState.state = eUnitState.NONE;
        unitState.arg = null;
    }

    /// <summary>
    /// The old spark is stopped on every call; when stun is false the field keeps the handle of the
    /// stopped effect.
    /// </summary>
    public void SetStun(bool stun)
    {
        stateMachine.SetBoolValue("Stun".GetHashCode(), stun);

        // 스턴 제거
        hfEffectManagerInstance.StopEffect(stunSparkEffect);

        if (stun == true)
        {
            Vector3 pos = this.gameObject.transform.position;
            // The spark is placed 400 units lower in z than the unit and attached to the unit's
            // transform.
            pos.z -= 400.0f;
            stunSparkEffect = hfEffectManagerInstance.PlayEffect("Spark",
         false, this.gameObject.transform, pos, Vector3.zero, Vector3.one);
        }
    }

    /// <summary>
    /// Sub-characters get no buffs; a duplicate is ignored, and new buffs go to the front of the
    /// list.
    /// </summary>
    public void AddBuff(eSKILL state)
    {
        if (unitType == eUnitType.SUBCHARACTER)
        {
            return;
        }

        if (buffType.Contains(state))
        {
            return;
        }

        buffType.AddFirst(state);
    }

    public void RemoveBuff(eSKILL state)
    {
        if (buffType == null)
        {
            return;
        }

        if (buffType.Contains(state) == false)
        {
            // can't find state
            return;
        }

        buffType.Remove(state);
    }

    public void RemoveAllBuff()
    {
        if (buffType == null)
        {
            return;
        }

        buffType.Clear();
    }

    /// <summary>
    /// This class has no Update; these three methods drive the skill FSM and must be called from
    /// outside each frame.
    /// </summary>
    public void PrevUpdate()
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.PrevUpdate();
    }

    public void PostUpdate()
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.PostUpdate();
    }

    public void LateUpdateSkillFSM()
    {
        if (skillFSM == null)
        {
            return;
        }

        skillFSM.LateUpdate();
    }
}
