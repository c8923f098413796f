/*
 * Holds one player's saved account state: progress, currency, owned characters and weapon parts,
 * stage records, materials, shop items, daily-attendance dates and boss-raid results. Most
 * counters are UIntGuard values, and CheckData runs IsValid over many of them to spot corrupted
 * data. Init sets a new account's defaults and must run before the Save/Add methods, because it
 * creates the gift list and the shop item array. Other code reads and writes the public fields
 * directly. The Save and Set methods hold the update rules: some keep the larger value, some add,
 * and the boss-raid count is capped.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace AccountData
{
    public class AccountDataInfo
    {
        public UIntGuard level;
        public UIntGuard exp;
        public UIntGuard jewel;
        public UIntGuard RatText;
        public UIntGuard MyIndex;
        public UIntGuard GiftBagID;
        /// <summary>
        /// Init sets this to an empty list, and nothing else in this class reads or writes it.
        /// </summary>
        public List<int> mgiftNodeConfig;
        public bool CloseBox;
        public bool SmallGiftBag;
        public bool ExitAndroid;
        public UIntGuard clearStageIndex;
        public UIntGuard mainCharacterIndex;
        public UIntGuard subCharacterIndex;
        public UIntGuard mainWeaponParts;
        public UIntGuard subWeaponParts;
        public UIntGuard tutorialComplete;
        public bool newStageBuyState;
        public UIntGuard skillCount;
        public bool showIntro;
        public PlayerMode playerMode;
        public UIntGuard myPurchase;
        public bool finishTutorialGame;
        public bool mBGMSound_On;
        public bool mFXSound_On;
        /// <summary>
        /// Scratch value that holds the index being looked up. AddCharacterList,
        /// FindCharacterFromList and FindCharacter overwrite it on every call.
        /// </summary>
        private UIntGuard characterIndex;
        /// <summary>
        /// Scratch value reused by AddWeaponPartsList and FindWeaponPartsList. It is added to
        /// weaponPartsList, and it is also the key passed to Contains.
        /// </summary>
        private UIntGuard weaponPartsIndex;

        public DateData dateData = new DateData();
        public List<ChracterData> characterList = new List<ChracterData>();
        public List<UIntGuard> weaponPartsList = new List<UIntGuard>();
        public List<StageData> stageDataList = new List<StageData>();
        public List<MaterialData> materialList = new List<MaterialData>();
        public ItemInfo itemData = new ItemInfo();
        public BossRaidData bossRaidData = new BossRaidData();

        /// <summary>
        /// The threshold is inclusive: a myPurchase of exactly 10000 already counts.
        /// </summary>
        public bool IsJewelDouble()
        {
            if (myPurchase.Value >= 10000)
                return true;

            return false;
        }

        /// <summary>
        /// Init resets neither dateData.dateTime nor todayAttend. The lists are cleared before the
        /// starting character 1, weapon part 1 and materials 1–4 (count 4 each) are added, so a
        /// repeated Init never duplicates them.
        /// </summary>
        public void Init()
        {
            level.Value = 1;
            exp.Value = 0;
            jewel.Value = 50000;
            RatText.Value = 0;
            MyIndex.Value = 0;
            GiftBagID.Value = 100;
            CloseBox = false;
            mgiftNodeConfig = new List<int>();
            SmallGiftBag = true;
            ExitAndroid = false;
            clearStageIndex.Value = 0;
            mainCharacterIndex.Value = 0;
            subCharacterIndex.Value = 0;
            mainWeaponParts.Value = 0;
            subWeaponParts.Value = 0;
            tutorialComplete.Value = 0;
            dateData.giftPresentIndex.Value = 0;
            dateData.everydayIndex.Value = 0;
            skillCount.Value = 0;
            newStageBuyState = false;
            showIntro = false;
            finishTutorialGame = false;
            mBGMSound_On = true;
            mFXSound_On = true;

            characterList.Clear();
            stageDataList.Clear();
            weaponPartsList.Clear();
            materialList.Clear();
            bossRaidData.Init();

            AddCharacterList(1);
            AddWeaponPartsList(1);

            SetMaterial(1, 4);
            SetMaterial(2, 4);
            SetMaterial(3, 4);
            SetMaterial(4, 4);

            // The array is built here, so shopItem is only usable after Init has run.
            itemData.shopItem = new UIntGuard[3];
            itemData.shopItem[0].Value = 1;
            itemData.shopItem[1].Value = 1;
            itemData.shopItem[2].Value = 1;
            itemData.respawnCount.Value = 0;
            itemData.skillChargeCount.Value = 3;
            itemData.PackageBox_19 = false;
            itemData.PackageBox_7 = false;

            myPurchase.Value = 0;
            playerMode = PlayerMode.None;
        }

        public int GetMaterial(int index)
        {
            // Returns 0 for a material that has never been set, so a missing entry and a zero
            // count look the same to callers.
            MaterialData material = materialList.Find(item => item.index == index);
            if (material == null)
                return 0;

            return material.count;
        }

        /// <summary>
        /// This is an upsert: the first call for an index appends an entry, and later calls
        /// overwrite its count instead of adding to it.
        /// </summary>
        public void SetMaterial(int index, int count)
        {
            MaterialData material = materialList.Find(item => item.index == index);
            if (material == null)
            {
                material = new MaterialData();
                material.index = index;
                materialList.Add(material);
            }
            material.count = count;
        }

        public void SaveLevel(int value)
        {
            level.Value = (uint)value;
        }

        /// <summary>
        /// Experience only grows while the level is below DataManager's maximum. The new level
        /// comes from the accumulated total through GetLevel, and a result of 0 or less becomes 1.
        /// Example: with 90 exp, SaveExp(20) stores 110 and sets the level to whatever
        /// GetLevel(110) returns.
        /// </summary>
        public void SaveExp(int vlue)
        {
            if (DataManager.Instance.GetMaxLevel() != level.Value)
            {
                exp.Value += (uint)vlue;
                int newLevel = DataManager.Instance.GetLevel((int)exp.Value);
                if (newLevel <= 0)
                    newLevel = 1;

                SaveLevel(newLevel);
            }
        }

        public void SaveMainCharacterSlot(int value)
        {
            mainCharacterIndex.Value = (uint)value;
        }

        public void SaveSubCharacterSlot(int value)
        {
            subCharacterIndex.Value = (uint)value;
        }

        public void SaveSlotMainWeaponParts(int value)
        {
            mainWeaponParts.Value = (uint)value;
        }

        public void SaveSlotSubWeaponParts(int value)
        {
            subWeaponParts.Value = (uint)value;
        }

        /// <summary>
        /// The amount is added as a uint. In the default unchecked context a negative argument
        /// wraps, so the jewels go down. Example: with 500 jewels, SaveJewel(-100) leaves 400.
        /// </summary>
        public void SaveJewel(int value)
        {
            jewel.Value += (uint)value;
        }

        /// <summary>
        /// Adds to the running total; it does not replace it. A negative value wraps the same way
        /// as in SaveJewel.
        /// </summary>
        public void SaveRatText(int value)
        {
            RatText.Value += (uint)value;
        }

        public void SaveMyIndex(int value)
        {
            MyIndex.Value = (uint)value;
        }

        public void SaveGiftBagID(int value)
        {
            GiftBagID.Value = (uint)value;
        }

        /// <summary>
        /// Only ever raises the stored index. Replaying an earlier stage cannot lower it.
        /// </summary>
        public void SaveClearStageIndex(int value)
        {
            if (clearStageIndex.Value < (uint)value)
                clearStageIndex.Value = (uint)value;
        }

        /// <summary>
        /// Duplicates are ignored: the character is appended only if no entry has that index. A new
        /// entry only gets its index set, and its other fields are left as they are.
        /// </summary>
        public void AddCharacterList(int index)
        {
            characterIndex.Value = (uint)index;
            ChracterData character = characterList.Find(item => item.index.Value == index);
            if (character == null)
            {
                character = new ChracterData();
                character.index.Value = (uint)index;
                characterList.Add(character);
            }
        }

        public bool FindCharacterFromList(int index)
        {
            if (characterList == null)
                return false;

            characterIndex.Value = (uint)index;
            ChracterData character = characterList.Find(item => item.index.Value == index);
            return character != null;
        }

        public ChracterData FindCharacter(int index)
        {
            if (characterList == null)
                return null;

            characterIndex.Value = (uint)index;
            ChracterData character = characterList.Find(item => item.index.Value == index);
            return character;
        }

        public void AddWeaponPartsList(int index)
        {
            weaponPartsIndex.Value = (uint)index;
            // Whether the part is already owned depends on List.Contains, which uses UIntGuard's
            // equality.
            if (weaponPartsList.Contains(weaponPartsIndex))
                return;

            if (weaponPartsList == null)
                weaponPartsList = new List<UIntGuard>();

            weaponPartsList.Add(weaponPartsIndex);
        }

        public bool FindWeaponPartsList(int index)
        {
            if (weaponPartsList == null)
                return false;

            weaponPartsIndex.Value = (uint)index;
            return weaponPartsList.Contains(weaponPartsIndex);
        }

        /// <summary>
        /// An existing record keeps the best score and the best star count separately. Example: a
        /// stored 500 points with 2 stars, given 400 points with 3 stars, becomes 500 points with 3
        /// stars. An unknown stage is appended with openState false; the empty-list branch and the
        /// end of the method append in the same way.
        /// </summary>
        public void SaveStageScore(int index, int score, int starCnt)
        {
            if (stageDataList.Count == 0)
            {
                StageData first = new StageData();
                first.index.Value = (uint)index;
                first.score.Value = (uint)score;
                first.rankStar.Value = (uint)starCnt;
                first.openState = false;
                stageDataList.Add(first);
                return;
            }

            for (int i = 0; i < stageDataList.Count; i++)
            {
                if ((int)stageDataList[i].index.Value != index)
                    continue;

                if (stageDataList[i].score.Value < (uint)score)
                    stageDataList[i].score.Value = (uint)score;

                if (stageDataList[i].rankStar.Value < (uint)starCnt)
                    stageDataList[i].rankStar.Value = (uint)starCnt;

                return;
            }

            StageData stage = new StageData();
            stage.index.Value = (uint)index;
            stage.score.Value = (uint)score;
            stage.rankStar.Value = (uint)starCnt;
            stage.openState = false;
            stageDataList.Add(stage);
        }

        /// <summary>
        /// Returns true when the stage has no record yet. Because SaveStageScore creates that
        /// record, this must be called before saving the score.
        /// </summary>
        public bool IsFirstClearStage(int index)
        {
            for (int i = 0; i < stageDataList.Count; i++)
            {
                if ((int)stageDataList[i].index.Value == index)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 when the stage has no record.
        /// </summary>
        public int GetStageHighScore(int index)
        {
            if (stageDataList == null)
                return 0;

            uint stageIndex = (uint)index;
            for (int i = 0; i < stageDataList.Count; i++)
            {
                if (stageDataList[i].index.Value != stageIndex)
                    continue;

                return (int)stageDataList[i].score.Value;
            }
            return 0;
        }

        /// <summary>
        /// Stops at the first value that fails IsValid. Only the fields named here are checked; for
        /// example MyIndex, GiftBagID, skillCount and the boss-raid values are not.
        /// </summary>
        public bool CheckData()
        {
            if (!level.IsValid()) return false;
            if (!exp.IsValid()) return false;
            if (!jewel.IsValid()) return false;
            if (!RatText.IsValid()) return false;
            if (!mainCharacterIndex.IsValid()) return false;
            if (!subCharacterIndex.IsValid()) return false;
            if (!mainWeaponParts.IsValid()) return false;
            if (!subWeaponParts.IsValid()) return false;

            if (!dateData.giftPresentIndex.IsValid() || !dateData.everydayIndex.IsValid())
                return false;

            if (characterList != null)
            {
                for (int i = 0; i < characterList.Count; i++)
                {
                    if (!characterList[i].index.IsValid())
                        return false;
                }
            }

            if (weaponPartsList != null)
            {
                for (int i = 0; i < weaponPartsList.Count; i++)
                {
                    if (!weaponPartsList[i].IsValid())
                        return false;
                }
            }

            if (stageDataList != null)
            {
                for (int i = 0; i < stageDataList.Count; i++)
                {
                    if (!stageDataList[i].index.IsValid() || !stageDataList[i].score.IsValid() || !stageDataList[i].rankStar.IsValid())
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the stored visit date is earlier than today. In that case it also sets
        /// todayAttend as a side effect. It does not update the stored date; SaveDateTime does
        /// that.
        /// </summary>
        public bool DateTimeCheck()
        {
            DateTime today = DateTime.Today;
            if (dateData.dateTime < today)
            {
                dateData.todayAttend = true;
                return true;
            }
            return false;
        }

        public void SaveDateTime()
        {
            dateData.dateTime = DateTime.Today;
        }

        /// <summary>
        /// True when the last visit was exactly yesterday, or when the date was never set (a
        /// default DateTime has year 1). Attendance relies on this to keep a consecutive gift
        /// streak going.
        /// </summary>
        public bool CheckResetItem()
        {
            if (dateData.dateTime == DateTime.Today.AddDays(-1) || dateData.dateTime.Year == 1)
                return true;

            return false;
        }

        public void SetLastBossStageIndex(int index)
        {
            bossRaidData.lastBossStageIndex.Value = (uint)index;
        }

        public void SetBossRaidLastConnect(DateTime time)
        {
            bossRaidData.lastConnect.SetDataInfo(time);
        }

        public void SetBossRaidReceiveReward(DateTime time)
        {
            bossRaidData.receiveReward.SetDataInfo(time);
        }

        /// <summary>
        /// The count is capped at 3. Example: 2 → 3, and 3 → 4, which is clamped back to 3.
        /// </summary>
        public void SetBossRaidCount()
        {
            bossRaidData.bossRaidCount.Value++;
            if (bossRaidData.bossRaidCount.Value >= 3)
                bossRaidData.bossRaidCount.Value = 3;
        }

        /// <summary>
        /// myPoint adds up every call, while highScore and totalHightScore only keep the largest
        /// single point value. BossRaidData.Init clears highScore but not totalHightScore.
        /// </summary>
        public void SetBossRaidMyPoint(int point)
        {
            bossRaidData.myPoint.Value += (uint)point;

            if (bossRaidData.highScore.Value < (uint)point)
                bossRaidData.highScore.Value = (uint)point;

            if (bossRaidData.totalHightScore.Value < (uint)point)
                bossRaidData.totalHightScore.Value = (uint)point;
        }

        /// <summary>
        /// Also copies the grade into lastMyGrade. Init leaves lastMyGrade alone, and only
        /// InitLastData clears it.
        /// </summary>
        public void SetBossRaidMyGrade(GlobalData.eBossRaidGrade grade)
        {
            bossRaidData.myGrade.Value = (uint)grade;
            bossRaidData.lastMyGrade.Value = bossRaidData.myGrade.Value;
        }

        /// <summary>
        /// Compares only the calendar day (year, month, day) of local time. After DateInfo.Init the
        /// year is 0, so this returns false until a reward time has been recorded.
        /// </summary>
        public bool CheckBossRaidRewardTime()
        {
            DateTime now = DateTime.Now;
            if (now.Year != (int)bossRaidData.receiveReward.year.Value) return false;
            if (now.Month != (int)bossRaidData.receiveReward.month.Value) return false;
            if (now.Day != (int)bossRaidData.receiveReward.day.Value) return false;

            return true;
        }

        /// <summary>
        /// Adds the character's three upgrade values and scales the sum by MaxStar/30, cutting off
        /// any fraction. Example: a sum of 15 with MaxStar 5 gives 15 × 5/30 = 2.5, which becomes
        /// 2. Returns 0 if the character is not owned or has no upgrade row.
        /// </summary>
        public int GetFindCharacterStarCount(int index)
        {
            ChracterData character = FindCharacter(index);
            if (character == null)
                return 0;

            List<DataTable.ST_UPGRADE_PILOT> upgradeList = DataManager.Instance.dataTable.st_upgrade_pilot;
            DataTable.ST_UPGRADE_PILOT upgrade = upgradeList.Find(item => item.Index == index);
            if (upgrade == null)
                return 0;

            int total = (int)(character.fuel.Value + character.power.Value + character.property.Value);
            int starCount = (int)(total * (upgrade.MaxStar / 30f));
            return starCount;
        }

        public class ItemInfo
        {
            public UIntGuard[] shopItem;
            public UIntGuard skillChargeCount;
            public UIntGuard respawnCount;
            public bool PackageBox_7;
            public bool PackageBox_19;
        }

        public class MaterialData
        {
            public int index;
            public int count;
        }

        public class ChracterData
        {
            public UIntGuard index;
            public UIntGuard fuel;
            public UIntGuard power;
            public UIntGuard property;
        }

        public class DateData
        {
            public DateTime dateTime;
            public bool todayAttend;
            public UIntGuard giftPresentIndex;
            public UIntGuard everydayIndex;

            /// <summary>
            /// Sets a fixed past date. That is not year 1, so after reset CheckResetItem is false
            /// unless the date is yesterday.
            /// </summary>
            public void reset()
            {
                dateTime = new DateTime(2008, 6, 1, 7, 47, 0);
                todayAttend = false;
                giftPresentIndex.Value = 0;
                everydayIndex.Value = 0;
            }
        }

        public class StageData
        {
            public UIntGuard index;
            public UIntGuard score;
            public UIntGuard rankStar;
            public bool openState;
        }

        public class BossRaidData
        {
            public DateInfo lastConnect;
            public DateInfo receiveReward;
            public UIntGuard bossRaidCount;
            public UIntGuard lastBossStageIndex;
            public UIntGuard myPoint;
            public UIntGuard highScore;
            public UIntGuard lastMyGrade;
            public UIntGuard myGrade;
            public UIntGuard totalHightScore;

            /// <summary>
            /// Clears the current raid values and both dates. lastBossStageIndex, lastMyGrade and
            /// totalHightScore keep their values.
            /// </summary>
            public void Init()
            {
                if (lastConnect == null)
                    lastConnect = new DateInfo();
                lastConnect.Init();

                if (receiveReward == null)
                    receiveReward = new DateInfo();
                receiveReward.Init();

                bossRaidCount.Value = 0;
                myPoint.Value = 0;
                highScore.Value = 0;
                myGrade.Value = 0;
            }

            public void InitLastData()
            {
                lastBossStageIndex.Value = 0;
                lastMyGrade.Value = 0;
            }

            public class DateInfo
            {
                public UIntGuard year;
                public UIntGuard month;
                public UIntGuard day;
                public UIntGuard hour;
                public UIntGuard minute;
                public UIntGuard second;

                public void Init()
                {
                    year.Value = 0;
                    month.Value = 0;
                    day.Value = 0;
                    hour.Value = 0;
                    minute.Value = 0;
                    second.Value = 0;
                }

                /// <summary>
                /// Stores only whole-second fields. A DateInfo therefore holds no sub-second part
                /// and no time zone.
                /// </summary>
                public void SetDataInfo(DateTime time)
                {
                    year.Value = (uint)time.Year;
                    month.Value = (uint)time.Month;
                    day.Value = (uint)time.Day;
                    hour.Value = (uint)time.Hour;
                    minute.Value = (uint)time.Minute;
                    second.Value = (uint)time.Second;
                }
            }
        }
    }
}
