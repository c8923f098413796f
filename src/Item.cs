/*
 * Runs one pickup item. It starts falling, through a state machine, once an optional delay ends.
 * Coins and score items are pulled to the player once inside the main character's MagneticRadius,
 * and contact with a collider on layer 20 kills the item and applies its effect. Create, on first
 * spawn, or ReUse, on respawn, resets the fields, stores the delay and position, and passes the
 * Drop flag, start position and paths to the state machine. Both also register the item's skill on
 * the main character. Update runs Drop, CheckMagnetic and MagneticMove each frame.
 * OnTriggerEnter2D then applies the skill, plays the pickup sound and shows item text in the
 * matching scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class Item : BaseUnit {
    /// <summary>
    /// Table row for this item; its SkillIndex, ShotItemText and Index decide what a pickup does.
    /// </summary>
    private UnityEngine.DataTable.ST_ITEM itemInfo;
    public UnityEngine.DataTable.ST_ITEM ItemInfo
    {
        get { return itemInfo; }
        set { itemInfo = value; }
    }

    public eItemType itemType;

    // Item의 Path 정보
    public FSM.PathSystem pathSystem;

    /// <summary>
    /// Whether the item has been released to fall; while false after a delayed spawn, the state
    /// machine stays disabled.
    /// </summary>
    private bool drop;
    /// <summary>
    /// True while the item is being pulled to the player; set once the player is in range and
    /// cleared when the pull ends.
    /// </summary>
    private bool inMagneticArea;
    /// <summary>
    /// Length of the pull in seconds, not a speed: MagneticMove finishes the pull once currentTime
    /// passes it.
    /// </summary>
    private float magneticSpeed = 0.3f;

    /// <summary>
    /// Seconds elapsed in the current magnetic pull.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Delay before falling starts; zero means the item falls at once.
    /// </summary>
    private float dropTime = 0.01f;
    private float dropCurTime;

    /// <summary>
    /// Item position when the pull began, the fixed start of the lerp.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Player position last sampled during the pull, used as the lerp target.
    /// </summary>
    private Vector3 prevPos = Vector3.zero;

    /// <summary>
    /// Item 연결리스트에 사용하는 노드 변수.
    /// </summary>
    public System.Collections.Generic.LinkedListNode<Item> thisNode;

    private void Init()
    {
        InitInstance();

        drop = false;
        inMagneticArea = false;

        currentTime = 0;

        magneticSpeed = 0.3f;
        dropTime = 0.01f;
    }

    public void Create(UnityEngine.DataTable.ST_ITEM createData, float dropT, Vector3 position)
    {
        Init();

        // Must be assigned after Init, which resets dropTime to 0.01.
        dropTime = dropT;

        transform.position = position;

        if (itemInfo == null)
        {
            itemInfo = new UnityEngine.DataTable.ST_ITEM();
        }

        itemInfo = createData;

        // With no delay the item is released now; otherwise the state machine stays off until Drop
        // turns it on.
        if (dropTime == 0)
        {
            drop = true;
        }
        else
        {
            drop = false;
            stateMachine.enabled = false;
        }

        unitType = eUnitType.ITEM;

        // Items get life -1 and no attack values.
        GameInfo ib = new GameInfo();

        ib.level = 1;
        ib.life = -1;
        ib.attackPower = 0;
        ib.attackSpeed = 0;

        Init(ib);

        // 스테이트 머신을 만든다.
        SetStateMachine();

        // 스킬 셋팅 한다.
        SetSkill();

        Show(true);
    }

    /// <summary>
    /// Returns quietly when there is no state machine or no state group named aiName; the values
    /// below are then never passed on.
    /// </summary>
    private void SetStateMachine()
    {
        if (stateMachine == null)
        {
            return;
        }

        if (stateMachine.FindStateGroup(aiName) == null)
        {
            return;
        }

        // Values are keyed by string hash codes, so the state group must read them under the same
        // hashed names.
        stateMachine.SetBoolValue("Drop".GetHashCode(), drop);
        stateMachine.SetObjectValue("StartPos".GetHashCode(), transform.position);

        if (pathSystem != null)
        {
            for (int i = 0; i < pathSystem.pathIndexList.Count; ++i)
            {
                FSM.Path path = pathSystem.GetPath(i);
                // Each path is stored under its own hash key for the states to look up.
                stateMachine.SetObjectValue(path.key.hashKey, path);
            }
        }
    }

    private void SetSkill()
    {
        // A SkillIndex of 0 or less means the item carries no skill.
        if (itemInfo.SkillIndex > 0)
        {
            UnityEngine.DataTable.ST_SKILL skillTable = dataManagerInstance.GetSkillTable(itemInfo.SkillIndex);
            if (skillTable != null && unitControlManagerInstance.MainCharacter != null)
            {
                // 스킬 초기화
                unitControlManagerInstance.MainCharacter.InitSkill(skillTable);
            }

            // Skill 46 also registers 47 and 48, the later stages that UseItemSkill moves to as
            // upgrade pickups stack.
            if (itemInfo.SkillIndex == 46)
            {
                // 버프로 강화 필살기 2단계 추가
                skillTable = dataManagerInstance.GetSkillTable(47);
                if (skillTable != null && unitControlManagerInstance.MainCharacter != null)
                {
                    // 스킬 초기화
                    unitControlManagerInstance.MainCharacter.InitSkill(skillTable);
                }

                // 버프로 강화 필살기 3단계 추가
                skillTable = dataManagerInstance.GetSkillTable(48);
                if (skillTable != null && unitControlManagerInstance.MainCharacter != null)
                {
                    // 스킬 초기화
                    unitControlManagerInstance.MainCharacter.InitSkill(skillTable);
                }
            }
        }
    }

    /// <summary>
    /// Respawn path: keeps itemInfo, reuses the current GameInfo, and activates the object directly
    /// rather than through Show.
    /// </summary>
    public void ReUse(float dropT, Vector3 position)
    {
        Init();

        dropTime = dropT;

        transform.position = position;

        if (dropTime == 0)
        {
            drop = true;
            stateMachine.enabled = true;
        }
        else
        {
            drop = false;
            stateMachine.enabled = false;
        }

        gameObject.SetActive(true);

        Init(GetGameInfo);

        // 스테이트 머신을 만든다.
        SetStateMachine();

        // 스킬 셋팅 한다.
        SetSkill();
    }

    // 보여짐 여부 설정.
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// 강제로 죽을때 처리
    /// </summary>
    public override void ForceDie()
    {
        // The Drop flag is cleared in the state machine before the base death runs.
        drop = false;
        stateMachine.SetBoolValue("Drop".GetHashCode(), drop);

        base.ForceDie();
    }

    // 자석 처리 확인
    private void CheckMagnetic()
    {
        // Only COIN_1, COIN_10 and SCORE items are attracted, and the check stops once a pull has
        // begun.
        if (itemType != eItemType.COIN_1 && itemType != eItemType.COIN_10 && itemType != eItemType.SCORE)
        {
            inMagneticArea = false;
            return;
        }

        if (inMagneticArea)
            return;

        if (unitControlManagerInstance == null || unitControlManagerInstance.MainCharacter == null)
        {
            inMagneticArea = false;
            return;
        }

        Vector3 mainCharacterPos = unitControlManagerInstance.MainCharacter.transform.position;
        Vector3 itemPos = transform.position;

        // Depth is dropped, so distance is measured in the x-y plane only. An item at (3, 4) and
        // the player at (0, 0) are 5 apart, so the item is pulled if MagneticRadius is at least 5.
        mainCharacterPos.z = 0;
        itemPos.z = 0;

        float distance = Vector3.Distance(itemPos, mainCharacterPos);
        if (distance > unitControlManagerInstance.MainCharacter.MagneticRadius)
        {
            return;
        }

        inMagneticArea = true;

        startPos = transform.position;

        // The state machine is released so it no longer moves the item while MagneticMove takes
        // over.
        stateMachine.Release();
    }

    private void MagneticMove()
    {
        if (!inMagneticArea)
            return;

        // While paused, the pull freezes and its time does not advance.
        if (GameTimer.Pause)
            return;

        if (unitControlManagerInstance == null || unitControlManagerInstance.MainCharacter == null)
            return;

        currentTime += GameTimer.smoothDeltaTime;
        // After 0.3 seconds the pickup is forced by calling the trigger handler with the player's
        // item collider, so collection does not wait on physics.
        if (currentTime > magneticSpeed)
        {
            inMagneticArea = false;
            OnTriggerEnter2D(unitControlManagerInstance.MainCharacter.itemCollisionCollider);
            return;
        }

        // t runs from 0 to 1: 0.15 s into a 0.3 s pull, the item is halfway between startPos and
        // the player's current position, so it follows a moving player.
        float t = currentTime / magneticSpeed;

        if (unitControlManagerInstance.MainCharacter != null)
        {
            prevPos = unitControlManagerInstance.MainCharacter.transform.position;
        }
        gameObject.transform.position = Vector3.Lerp(startPos, prevPos, t);
    }

    private void Drop()
    {
        // Counts up to dropTime, then releases the item, turns the state machine on and resets the
        // counter.
        dropCurTime += GameTimer.smoothDeltaTime;
        if (dropCurTime >= dropTime)
        {
            drop = true;
            stateMachine.SetBoolValue("Drop".GetHashCode(), drop);
            stateMachine.enabled = true;
            gameObject.SetActive(true);
            dropCurTime = 0;
        }
    }

    private void UseItemSkill()
    {
        if (itemInfo.SkillIndex <= 0)
            return;

        // For UPGRADE skills, the level-up buff moves one stage. With no stage held, the current
        // level picks LV2, LV3 or LV4; under FULL_POWER the level is mainOrignLevel. A held LV2
        // becomes LV3 and a held LV3 becomes LV4. Nothing happens at MaxLevel or under
        // BUY_FULL_LEVELUP.
        if (unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == (int)eSKILL.UPGRADE)
        {
            if (dataManagerInstance.GetInGameData.mainOrignLevel >= dataManagerInstance.GetConstantValue().MaxLevel)
                return;

            if (unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.BUY_FULL_LEVELUP))
                return;

            if (!unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV2)
             && !unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV3)
             && !unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV4))
            {
                // At level 2 without FULL_POWER, skill 47 grants UPGRADE_LV3; a level above 3
                // grants nothing here.
                int lv = unitControlManagerInstance.MainCharacter.GetGameInfo.level;
                if (unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.FULL_POWER))
                    lv = dataManagerInstance.GetInGameData.mainOrignLevel;

                if (lv == 1)
                {
                    unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.UPGRADE_LV2, unitControlManagerInstance.GetSkill(46), true);
                }
                else if (lv == 2)
                {
                    unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.UPGRADE_LV3, unitControlManagerInstance.GetSkill(47), true);
                }
                else if (lv == 3)
                {
                    unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.UPGRADE_LV4, unitControlManagerInstance.GetSkill(48), true);
                }
            }
            else if (unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV2))
            {
                // The old stage's buff and skill are removed before the next stage is applied, so
                // only one stage is held; a held LV4 is left unchanged.
                unitControlManagerInstance.MainCharacter.RemoveBuff(eSKILL.UPGRADE_LV2);
                unitControlManagerInstance.MainCharacter.RemoveSkill(eSKILL.UPGRADE_LV2);
                unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.UPGRADE_LV3, unitControlManagerInstance.GetSkill(47), true);
            }
            else if (unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV3))
            {
                unitControlManagerInstance.MainCharacter.RemoveBuff(eSKILL.UPGRADE_LV3);
                unitControlManagerInstance.MainCharacter.RemoveSkill(eSKILL.UPGRADE_LV3);
                unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.UPGRADE_LV4, unitControlManagerInstance.GetSkill(48), true);
            }
        }
        else if (unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == (int)eSKILL.FULL_POWER)
        {
            // FULL_POWER and WIDE_LASER pass their table RunTime as the duration; any other state
            // uses the skill by index alone.
            unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.FULL_POWER, unitControlManagerInstance.GetSkill(itemInfo.SkillIndex), true, unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).RunTime);
        }
        else if (unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == (int)eSKILL.WIDE_LASER)
        {
            unitControlManagerInstance.MainCharacter.UseSkill(eSKILL.WIDE_LASER, unitControlManagerInstance.GetSkill(itemInfo.SkillIndex), unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).RunTime);
        }
        else
        {
            unitControlManagerInstance.MainCharacter.UseSkill(itemInfo.SkillIndex);
        }
    }

    /// <summary>
    /// 충돌 체크한다.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
            return;

        // Only colliders on layer 20 collect the item; the collider MagneticMove passes in must
        // also be on this layer for a forced pickup to count.
        if (other.gameObject.layer != 20)
        {
            return;
        }

        // The item dies before its effect is applied.
        ForceDie();

        // For WIDE_LASER, ATK_UP and FULL_POWER, any running copy of that skill is removed at once
        // before anything else is applied.
        if ((eSKILL)unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == eSKILL.WIDE_LASER
            || (eSKILL)unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == eSKILL.ATK_UP
            || (eSKILL)unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState == eSKILL.FULL_POWER)
        {
            unitControlManagerInstance.MainCharacter.RemoveSkillImmediate((eSKILL)unitControlManagerInstance.GetSkill(itemInfo.SkillIndex).SkillState);
        }

        // While ActSkill is set, only coins and score items that carry a skill still use it; other
        // items give no skill.
        if (!unitControlManagerInstance.MainCharacter.ActSkill)
        {
            UseItemSkill();
        }
        else
        {
            if (itemType == eItemType.COIN_1 || itemType == eItemType.COIN_10 || itemType == eItemType.SCORE)
            {
                if (itemInfo.SkillIndex > 0)
                {
                    unitControlManagerInstance.MainCharacter.UseSkill(itemInfo.SkillIndex);
                }
            }
        }

        if (itemType == eItemType.COIN_1)
        {
            gameSound.PlayAudio("Coin1", false, eSoundType.FX);
        }
        else if (itemType == eItemType.COIN_10)
        {
            gameSound.PlayAudio("Coin2", false, eSoundType.FX);
        }
        else if (itemType == eItemType.SCORE)
        {
            gameSound.PlayAudio("Coin1", false, eSoundType.FX);
        }

        // Items flagged ShotItemText show their text effect through the scene manager that matches
        // the current scene, then play the pickup sound.
        if (itemInfo.ShotItemText)
        {
            if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (tutorialGameSceneManagerInstance != null)
                {
                    tutorialGameSceneManagerInstance.ShowItemTextEffect(itemInfo.Index);
                }
            }
            else if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (gameSceneManagerInstance != null)
                {
                    gameSceneManagerInstance.ShowItemTextEffect(itemInfo.Index);
                }
            }
            gameSound.PlayOneShotAudio("Get_Item", eSoundType.FX);
        }
    }

    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        // Drop runs whenever a delay was set, and nothing else happens until the item has been
        // released.
        if (itemInfo != null && dropTime > 0)
        {
            Drop();
        }

        if (!drop)
            return;

        CheckMagnetic();

        MagneticMove();

        // Items that fall to y = -20 or below are removed.
        if (transform.position.y <= -20)
        {
            ForceDie();
        }
    }
}
