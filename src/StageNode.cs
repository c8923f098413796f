/*
 * Runs one phase of a stage. Init loads the drop table once and resets the counters. PlayStage
 * turns on the child StateGroups, gives them their paths and hands the top-level groups to the
 * StateMachine, and Update moves the phase clock and checks the time limit. AddEnemy registers
 * each spawned enemy under its group. OnEnemyRemove, subscribed on UnitManager, then either starts
 * a group's child waves or ends the phase. After the time limit, the remaining enemies get the
 * rush skill. OnStageNodeClear runs once: it grades the clear from elapsed time and kill counts,
 * releases all state and fires onStageNodeClear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FSM;

/// <summary>
/// Awake fetches this StateMachine, and PlayStage and OnEnemyRemove add wave groups to it, so the
/// component must exist.
/// </summary>
[RequireComponent(typeof(StateMachine))]
public class StageNode : MonoBehaviour
{
    /// <summary>
    /// Only EnemyAllKill and BossKill are checked in this class, and only they get a result UI. Any
    /// type can still end through the StageNodeClear action that PlayStage registers on the
    /// machine.
    /// </summary>
    public enum ClearType
    {
        EnemyAllKill = 0,
        BossPhaseChange,
        BossKill,
        TimeOver,
    }

    /// <summary>
    /// One drop-table entry turned into a roll window. The item drops when the 1–100 roll falls in
    /// min..max, both ends inclusive.
    /// </summary>
    private struct DropItem
    {
        public UnityEngine.DataTable.ST_ITEM info;
        public float dropRate;
        public int min;
        public int max;
    }

    /// <summary>
    /// Also picks the ending path: the time-limit rush runs only for EnemyAllKill.
    /// </summary>
    public ClearType clearType = ClearType.EnemyAllKill;
    public OnStageNodeClearDelegate onStageNodeClear;
    public bool waitNextBackground = false;

    /// <summary>
    /// Grade thresholds in the same units as currentTime. A clear faster than excellentTime can be
    /// EXCELLENT, and one faster than niceTime can be NICE.
    /// </summary>
    public float excellentTime = 0f;
    public float niceTime = 0f;

    /// <summary>
    /// Live enemies of each wave group. A group leaves this map once it empties, and AddEnemy
    /// ignores groups that are not in it.
    /// </summary>
    private Dictionary<StateGroup, LinkedList<BaseUnit>> currentWave = new Dictionary<StateGroup, LinkedList<BaseUnit>>();
    /// <summary>
    /// The group object-value key each enemy was stored under, so that OnEnemyRemove can null that
    /// slot.
    /// </summary>
    private Dictionary<StateGroup, Dictionary<BaseUnit, int>> enemyKeyPair = new Dictionary<StateGroup, Dictionary<BaseUnit, int>>();

    /// <summary>
    /// Built by PreMakeDropItem in table order. MakeDropItem removes an entry once it has dropped.
    /// </summary>
    private List<DropItem> dropItemList = new List<DropItem>();

    public int DropItemTableIndex { get; set; }

    private int createdEnemyCount = 0;
    public int CreatedEnemyCount
    {
        get { return createdEnemyCount; }
        set { createdEnemyCount = value; }
    }

    /// <summary>
    /// Target kill count for grading, compared against killedEnemyCount.
    /// </summary>
    public int maxEnemyCount = 0;

    /// <summary>
    /// Reset here but never incremented by this class. Grading reads whatever was assigned through
    /// KilledEnemyCount. The count used to decide a time-out clear is killEnemyCount.
    /// </summary>
    private int killedEnemyCount = 0;
    public int KilledEnemyCount
    {
        get { return killedEnemyCount; }
        set { killedEnemyCount = value; }
    }

    private GlobalData.eStageClearGrade stageClearGrade = GlobalData.eStageClearGrade.NONE; 

    private StateMachine machine;
    /// <summary>
    /// Counted by OnEnemyRemove for each removal with useKillCount, and compared with
    /// createdEnemyCount once time is out.
    /// </summary>
    private int killEnemyCount;

    /// <summary>
    /// Set by Init. PlayStage refuses to run without it, and Init does nothing a second time.
    /// </summary>
    private bool inited = false;
    
    /// <summary>
    /// Measured in currentTime units; 0 or less disables the time-limit rush.
    /// </summary>
    public float timeLimit = 0;
    private float currentTime = 0;
    private float startTime = 0;
    private float clearTime = 0;

    /// <summary>
    /// True before PlayStage and after the limit fires. While true, emptied groups no longer start
    /// their child groups, and the phase clears once createdEnemyCount equals killEnemyCount.
    /// </summary>
    private bool timeOut = true;
    /// <summary>
    /// Makes OnStageNodeClear run at most once per PlayStage.
    /// </summary>
    private bool finish = false;

    /// <summary>
    /// Skill forced on every remaining enemy at time-out, looked up through rushSkillIndex.
    /// </summary>
    private UnityEngine.DataTable.ST_SKILL timeLimitSkill = null;
    private int rushSkillIndex = 25;

    public int PhaseScore { get; set; }

    private float currentDropRate = 0;

    private int totalMainDamage = 0;
    public int TotalMainDamage
    {
        get { return totalMainDamage; }
        set { totalMainDamage = value; }
    }

    private int totalAddWeaponDamage = 0;
    public int TotalAddWeaponDamage
    {
        get { return totalAddWeaponDamage; }
        set { totalAddWeaponDamage = value; }
    }

    /// <summary>
    /// Puts the counters in the same state that Init and PlayStage set, so a node that is never
    /// initialised still reads as not started.
    /// </summary>
    void Awake()
    {
        machine = GetComponent<StateMachine>();

        currentTime = 0;
        startTime = 0;
        clearTime = 0;

        timeOut = true;
        finish = false;

        rushSkillIndex = 25;

        createdEnemyCount = 0;
        killedEnemyCount = 0;

        stageClearGrade = GlobalData.eStageClearGrade.NONE;

        PhaseScore = 0;

    }

    /// <summary>
    /// Turns the drop table into consecutive roll windows. Example: rates 30 then 20 for two
    /// different items give 1..30 and 31..50, so a roll of 40 drops the second item and 51..100
    /// drops nothing. A missing table index or missing table leaves the list empty.
    /// </summary>
    private void PreMakeDropItem()
    {
        if (DropItemTableIndex <= 0)
        {
            return;
        }

        UnityEngine.DataTable.ST_DROPITEM dropItemTableInfo = DataManager.Instance.GetDropItemTable(DropItemTableIndex);
        if (dropItemTableInfo == null)
        {
            return;
        }

        for (int index = 0; index < dropItemTableInfo.ItemIndex.Count; ++index)
        {
            // Entries whose item is not in the item table are skipped, so the next window
            // continues from the last entry that was added.
            UnityEngine.DataTable.ST_ITEM itemTableInfo = DataManager.Instance.GetItemTable(dropItemTableInfo.ItemIndex[index]);
            if (itemTableInfo == null)
            {
                continue;
            }

            // The item prefab is loaded here so MakeDropItem can create it mid-play.
            UnitManager.Instance.LoadItemResource(itemTableInfo.PrefabName);

            DropItem dropItem = new DropItem();
            dropItem.info = itemTableInfo;
            dropItem.dropRate = dropItemTableInfo.DropRate[index];
            dropItem.min = 1;

            if (index > 0)
            {
                // The same item repeated back to back reuses the start of that item's first
                // window. Its window then overlaps instead of extending the range.
                if (dropItemTableInfo.ItemIndex[index] == dropItemTableInfo.ItemIndex[index - 1])
                {
                    for (int itemIndex = 0; itemIndex < dropItemList.Count; ++itemIndex)
                    {
                        if (dropItemList[itemIndex].info.Index == dropItemTableInfo.ItemIndex[index])
                        {
                            dropItem.min = dropItemList[itemIndex].min;
                            break;
                        }
                    }
                }
                else if (dropItemList.Count > 0)
                {
                    dropItem.min = dropItemList[dropItemList.Count - 1].max + 1;
                }
            }
            // The rate is truncated into the window end. A rate of 12.5 starting at 1 gives 1..12,
            // and a rate of 0 gives max below min, an empty window.
            dropItem.max = (int)(dropItem.min + dropItem.dropRate - 1);

            dropItemList.Add(dropItem);
        }
    }

    /// <summary>
    /// Creates a blank skill if none exists, then replaces it with the table entry for
    /// rushSkillIndex. If DataManager is missing, the blank one stays.
    /// </summary>
    private void TimeLimitSkillInit()
    {
        if (timeLimitSkill == null)
        {
            timeLimitSkill = new UnityEngine.DataTable.ST_SKILL();
        }

        if (DataManager.Instance != null)
        {
            timeLimitSkill = DataManager.Instance.GetSkillTable(rushSkillIndex);
        }
    }

    /// <summary>
    /// Must run before PlayStage. The inited guard means the drop list is built only once, even if
    /// Init is called again after Release has cleared it.
    /// </summary>
    public void Init()
    {
        if (inited == true)
        {
            return;
        }

        PreMakeDropItem();
        inited = true;

        currentTime = 0;
        startTime = 0;
        clearTime = 0;

        timeOut = true;
        finish = false;

        rushSkillIndex = 25;

        createdEnemyCount = 0;
        killedEnemyCount = 0;

        PhaseScore = 0;
        stageClearGrade = GlobalData.eStageClearGrade.NONE;

        totalMainDamage = 0;
        totalAddWeaponDamage = 0;

        TimeLimitSkillInit();
    }

    /// <summary>
    /// Starts the phase: sets up every wave group, queues the top-level groups into the machine,
    /// hooks enemy and boss removal, and restarts the clock with the time limit armed.
    /// </summary>
    public void PlayStage()
    {
        if (inited == false)
        {
            LogManager.Instance.Log(LogManager.eLogType.WARNING, "PlayStage() This StageNode is not Inited ~!!!", "Log.txt", true);
            return;
        }

        // The true argument includes inactive and nested groups, so groups at every depth get
        // paths and a wave list before they spawn.
        StateGroup[] stateGroup = GetComponentsInChildren<StateGroup>(true);
        for (int index = 0; index < stateGroup.Length; ++index)
        {
            stateGroup[index].gameObject.SetActive(true);

            PathSystem pathSystem = stateGroup[index].GetComponent<PathSystem>();

            for (int i = 0; i < pathSystem.pathIndexList.Count; ++i)
            {
                Path path = pathSystem.GetPath(i);

                // Each path is stored under its hash key so the group's states can fetch it by
                // that key.
                stateGroup[index].SetObjectValue(path.key.hashKey, path);
            }

            currentWave[stateGroup[index]] = new LinkedList<BaseUnit>();
        }

        enemyKeyPair = new Dictionary<StateGroup, Dictionary<BaseUnit, int>>();

        Queue<StateGroup> nodeQueue = new Queue<StateGroup>();

        // Only direct children start now. Deeper groups join the machine from OnEnemyRemove when
        // their parent group empties.
        for (int transformChildIndex = 0; transformChildIndex < transform.childCount; ++transformChildIndex)
        {
            StateGroup root = transform.GetChild(transformChildIndex).GetComponent<StateGroup>();

            nodeQueue.Enqueue(root);
        }

        while (nodeQueue.Count != 0)
        {
            StateGroup stateGroup1 = nodeQueue.Dequeue();
            machine.AddGroup(stateGroup1, false);
        }

        // The handler is stored under the string's hash so that a MethodCallAction in the machine
        // can end the phase.
        machine.SetObjectValue("StageNodeClear".GetHashCode(), new MethodCallAction.OnMethodHandler(OnStageNodeClear));
        // Added with += so other listeners stay. Release removes it again.
        UnitManager.Instance.onEnemyRemove += OnEnemyRemove;

        // Assigned with =, which replaces any previous boss handler. Release does not clear it.
        UnitManager.Instance.onBossRemove = OnBossRemove;

        killEnemyCount = 0;

        // The clock restarts at 0, so startTime is 0 and clearTime becomes the time since
        // PlayStage.
        currentTime = 0;

        timeOut = false;
        finish = false;

        rushSkillIndex = 25;

        TimeLimitSkillInit();

        createdEnemyCount = 0;
        killedEnemyCount = 0;

        stageClearGrade = GlobalData.eStageClearGrade.NONE;

        startTime = currentTime;
        clearTime = 0;

        if (UnitControlManager.Instance.MainCharacter != null)
        {
            UnitControlManager.Instance.MainCharacter.SetAttack(true);
        }
    }

    /// <summary>
    /// Ends the phase once. It records clearTime, destroys the remaining enemies, grades and shows
    /// the result, releases all wave state, then fires onStageNodeClear.
    /// </summary>
    public void OnStageNodeClear()
    {
        if (finish == true)
        {
            return;
        }
        finish = true;

        clearTime = currentTime;

        UnitControlManager.Instance.DestroyEnemy();

        SetStageClearGrade();

        // Release runs before the callback, so listeners see the wave maps and the machine already
        // cleared.
        Release();

        if (onStageNodeClear != null)
        {
            onStageNodeClear();
        }
    }

    /// <summary>
    /// Clears wave bookkeeping and the drop list, stops listening for enemy removal and releases
    /// the machine. The onBossRemove assignment is left in place.
    /// </summary>
    public void Release()
    {
        currentWave.Clear();
        enemyKeyPair.Clear();
        dropItemList.Clear();
        UnitManager.Instance.onEnemyRemove -= OnEnemyRemove;

        if (timeLimitSkill != null)
        {
            timeLimitSkill = null;
        }

        if (machine != null)
        {
            machine.Release();
        }
    }
    /// <summary>
    /// Sets the character-change alarm when an enemy's property is neither ALL nor the main
    /// character's. It does nothing when stageSelectIndex is above 14, when anything it needs is
    /// null, or when the alarm is already on.
    /// </summary>
    private void SetAlarmUI(BaseUnit enemy)
    {
        if (DataManager.Instance.GetInGameData.stageSelectIndex > 14)
        {
            return;
        }

        if (enemy == null)
        {
            return;
        }

        if (enemy.property == eUnitProperty.ALL)
        {
            return;
        }

        if (UnitControlManager.Instance == null)
        {
            return;
        }

        if (UnitControlManager.Instance.MainCharacter == null)
        {
            return;
        }

        if (UnitControlManager.Instance.charChangeUI == null)
        {
            return;
        }

        if (enemy.property == UnitControlManager.Instance.MainCharacter.property)
        {
            return;
        }

        if (UnitControlManager.Instance.charChangeUI.Alarm == true)
        {
            return;
        }

        UnitControlManager.Instance.charChangeUI.Alarm = true;
    }

    /// <summary>
    /// Registers a spawned enemy with its wave group and group key. Enemies of a group that is not
    /// in currentWave are ignored, which means the group has not started or has already emptied.
    /// </summary>
    public void AddEnemy(StateGroup state, BaseUnit enemy, int key)
    {
        if (currentWave.ContainsKey(state) == false)
        {
            return;
        }

        // The enemy keeps one list node for its whole life. LinkedList.AddFirst throws if that
        // node still belongs to a list, so OnEnemyRemove must have removed it before the enemy is
        // added again.
        if (enemy.listNodeFromStage == null)
        {
            enemy.listNodeFromStage = new LinkedListNode<BaseUnit>(enemy);
        }

        currentWave[state].AddFirst(enemy.listNodeFromStage);

        if (enemyKeyPair.ContainsKey(state) == false)
        {
            enemyKeyPair[state] = new Dictionary<BaseUnit, int>();
        }

        enemyKeyPair[state][enemy] = key;

        SetAlarmUI(enemy);
    }

    /// <summary>
    /// Only ENEMY and BIG_ENEMY units are handled. It finds the first group holding the enemy,
    /// clears its key slot and unlinks it. If the group is now empty, the group either ends the
    /// phase, gives way to its child groups, or is just dropped.
    /// </summary>
    public void OnEnemyRemove(BaseUnit removedEnemy, bool useKillCount = true)
    {
        if (removedEnemy.unitType == eUnitType.ENEMY || removedEnemy.unitType == eUnitType.BIG_ENEMY)
        {
            StateGroup release = null;

            var enumerator = currentWave.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<StateGroup, LinkedList<BaseUnit>> pair = enumerator.Current;

                // Contains scans each list, so the cost grows with the number of live enemies.
                if (pair.Value.Contains(removedEnemy) == false)
                {
                    continue;
                }

                // Removals with useKillCount false still empty the group but never count toward
                // the time-out clear.
                if (useKillCount == true)
                {
                    ++killEnemyCount;
                }

                release = pair.Key;

                int key = enemyKeyPair[release][removedEnemy];
                // Nulls the group value stored for this enemy under its spawn key.
                release.SetObjectValue(key, null);

                pair.Value.Remove(removedEnemy.listNodeFromStage);

                if (pair.Value.Count == 0)
                {
                    // After a time-out no new waves start. The phase ends only once every created
                    // enemy has been counted as killed.
                    if (timeOut == true && createdEnemyCount == killEnemyCount)
                    {
                        OnStageNodeClear();
                        return;
                    }
                    else if (timeOut == false)
                    {
                        machine.RemoveGroup(pair.Key.name);

                        Queue<StateGroup> nodeQueue = new Queue<StateGroup>();

                        for (int transformChildIndex = 0; transformChildIndex < release.transform.childCount; ++transformChildIndex)
                        {
                            StateGroup root = release.transform.GetChild(transformChildIndex).GetComponent<StateGroup>();

                            nodeQueue.Enqueue(root);
                        }

                        while (nodeQueue.Count != 0)
                        {
                            StateGroup stateGroup1 = nodeQueue.Dequeue();
                            machine.AddGroup(stateGroup1, false);
                        }
                    }
                }
                else
                {
                    // A group that still has enemies stays in currentWave.
                    release = null;
                }

                break;
            }

            // An emptied group is always dropped from currentWave, even after a time-out whose
            // counts do not match yet.
            if (release != null)
            {
                currentWave.Remove(release);

                // For EnemyAllKill the phase ends when no group is left. Child groups count as
                // left only if they are still in currentWave.
                if (clearType == ClearType.EnemyAllKill && currentWave.Count == 0)
                {
                    OnStageNodeClear();
                }
            }
        }
    }

    public void OnBossRemove()
    {
        if (clearType == ClearType.BossKill)
        {
            OnStageNodeClear();
        }
    }

    /// <summary>
    /// Rolls 1–100 once and drops at most one item. Every entry with a nonzero rate gets an item
    /// created, and items outside the roll window are destroyed. Example: windows 1..30 and 31..50
    /// with a roll of 40 destroy the first item and place the second.
    /// </summary>
    public void MakeDropItem(Vector3 itemPos)
    {
        if (dropItemList == null || dropItemList.Count <= 0)
        {
            return;
        }

        // The integer overload excludes the upper bound, so the roll is 1 to 100.
        currentDropRate = UnityEngine.Random.Range(1, 101);

        for (int index = 0; index < dropItemList.Count; ++index)
        {
            if (dropItemList[index].dropRate == 0)
            {
                continue;
            }

            Item createdItem = UnitManager.Instance.CreateItem(dropItemList[index].info);
            createdItem.gameObject.SetActive(false);

            // At the maximum level, items with index 7 or 9 are destroyed without being rolled.
            if (DataManager.Instance.GetInGameData.mainOrignLevel >= DataManager.Instance.GetConstantValue().MaxLevel)
            {
                if (createdItem.ItemInfo.Index == 7 || createdItem.ItemInfo.Index == 9)
                {
                    UnitManager.Instance.Remove(eUnitType.ITEM, createdItem, true);
                    continue;
                }
            }

            if (dropItemList[index].min > currentDropRate ||
                dropItemList[index].max < currentDropRate)
            {
                UnitManager.Instance.Remove(eUnitType.ITEM, createdItem, true);
            }
            else
            {
                // The item is placed at z 850 with the caller's x and y.
                itemPos.z = 850;
                createdItem.ReUse(0.01f, itemPos);

                // Removing the entry means each table entry drops at most once per phase. The
                // windows of later entries do not move.
                dropItemList.RemoveAt(index);
                break;
            }
        }
    }

    /// <summary>
    /// Grades by elapsed time and kills; BossKill ignores kills. Example: excellentTime 30 and
    /// niceTime 60, with a clear at 45 s and killed equal to max, gives NICE. At 45 s with fewer
    /// kills it is MISS, and at 70 s with kills at or above max it is CLEAR.
    /// </summary>
    private void SetStageClearGrade()
    {
        stageClearGrade = GlobalData.eStageClearGrade.MISS;

        float clearPlayTime = clearTime - startTime;

        if (clearPlayTime < excellentTime)
        {
            if ((clearType == ClearType.BossKill) || (maxEnemyCount == killedEnemyCount))
            {
                stageClearGrade = GlobalData.eStageClearGrade.EXCELLENT;
            }
        }
        else if (clearPlayTime >= excellentTime && clearPlayTime < niceTime)
        {
            if ((clearType == ClearType.BossKill) || (maxEnemyCount == killedEnemyCount))
            {
                stageClearGrade = GlobalData.eStageClearGrade.NICE;
            }
        }
        else
        {
            // The slow branch accepts kills at or above the maximum, while the faster grades need
            // them exactly equal.
            if ((clearType == ClearType.BossKill) || (maxEnemyCount <= killedEnemyCount))
            {
                stageClearGrade = GlobalData.eStageClearGrade.CLEAR;
            }
            else
            {
                stageClearGrade = GlobalData.eStageClearGrade.MISS;
            }
        }

        // The result UI appears only in the tutorial and in-game scenes, and only for EnemyAllKill
        // (true) or BossKill (false). Other clear types are graded silently.
        if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            if (TutorialGameSceneManager.Instance == null)
            {
                return;
            }

            if (clearType == ClearType.EnemyAllKill)
            {
                TutorialGameSceneManager.Instance.ShowPhaseResultUI(stageClearGrade, killedEnemyCount, maxEnemyCount, true);
            }
            else if (clearType == ClearType.BossKill)
            {
                TutorialGameSceneManager.Instance.ShowPhaseResultUI(stageClearGrade, killedEnemyCount, maxEnemyCount, false);
            }
        }
        else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
        {
            if (GameSceneManager.Instance == null)
            {
                return;
            }

            if (clearType == ClearType.EnemyAllKill)
            {
                GameSceneManager.Instance.ShowPhaseResultUI(stageClearGrade, killedEnemyCount, maxEnemyCount, true);
            }
            else if (clearType == ClearType.BossKill)
            {
                GameSceneManager.Instance.ShowPhaseResultUI(stageClearGrade, killedEnemyCount, maxEnemyCount, false);
            }
        }

    }

    /// <summary>
    /// Runs every frame for EnemyAllKill while time is not yet out and a positive limit is set.
    /// Once currentTime reaches the limit, it stops further waves and forces the rush skill on
    /// every remaining enemy.
    /// </summary>
    private void CheckTimeLimit()
    {
        if (clearType != ClearType.EnemyAllKill)
        {
            return;
        }

        if (timeOut == true)
        {
            return;
        }

        if (timeLimit <= 0)
        {
            return;
        }

        if (UnitControlManager.Instance == null)
        {
            return;
        }

        if (UnitControlManager.Instance.EnemyList == null)
        {
            return ;
        }

        // The check waits while no enemies are listed, so a limit passed during an empty moment
        // fires only once enemies exist again.
        if (UnitControlManager.Instance.EnemyList.Count <= 0)
        {
            return;
        }

        if (currentTime >= timeLimit)
        {
            if (machine != null)
            {
                // Releasing the machine stops any further group from spawning.
                machine.Release();
            }

            if (UnitControlManager.Instance != null)
            {
                if (UnitControlManager.Instance.EnemyList != null)
                {
                    var enumerator1 = UnitControlManager.Instance.EnemyList.GetEnumerator();
                    while (enumerator1.MoveNext())
                    {
                        Enemy enemy = enumerator1.Current;

                        if (enemy == null)
                        {
                            continue;
                        }

                        if (enemy.gameObject.activeSelf == false)
                        {
                            continue;
                        }

                        // Enemies already under the body-rush buff are left alone, so the skill is
                        // not applied twice.
                        if (enemy.BuffType.Contains(eSKILL.TRIGGER_BODYRUSH) == true)
                        {
                            continue;
                        }

                        // If the skill table gave no entry, enemies are skipped, but timeOut is
                        // still set below.
                        if (timeLimitSkill == null)
                        {
                            continue;
                        }

                        enemy.SetFire(false);
                        enemy.InitSkill(timeLimitSkill);
                        enemy.UseSkillImmediate((eSKILL)timeLimitSkill.SkillState, timeLimitSkill, enemy);
                    }
                }

                if (UnitControlManager.Instance.BigEnemyList != null)
                {
                    var enumerator2 = UnitControlManager.Instance.BigEnemyList.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        BigEnemy bigEnemy = enumerator2.Current;

                        // Big enemies are not checked for null or inactive objects, unlike the
                        // regular list.
                        if (bigEnemy.BuffType.Contains(eSKILL.TRIGGER_BODYRUSH) == true)
                        {
                            continue;
                        }

                        if (timeLimitSkill == null)
                        {
                            continue;
                        }

                        bigEnemy.SetFire(false);
                        bigEnemy.InitSkill(timeLimitSkill);
                        bigEnemy.UseSkillImmediate((eSKILL)timeLimitSkill.SkillState, timeLimitSkill, bigEnemy);
                    }
                }
            }

            // From here on, OnEnemyRemove switches to the created-equals-killed rule.
            timeOut = true;
        }
    }

    /// <summary>
    /// The clock advances on GameTimer's smoothed delta every frame, including before PlayStage and
    /// after the clear.
    /// </summary>
    void Update()
    {
        currentTime += GameTimer.smoothDeltaTime;
        CheckTimeLimit();
    }


    public delegate void OnStageNodeClearDelegate();
}
