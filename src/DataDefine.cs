using UnityEngine;

#region Json customer seriallize
[System.Serializable]
//大怪防卫战武器信息
public class BigEnemyWeaponInfo
{
    //武器信息
    public WeaponInfo[] Weapon;
    [System.Serializable]
    public class WeaponInfo
    {
        //武器名
        public string WeaponName;
        //武器类型
        public int ShotType;
        //一次性子弹数
        public int[] ShotCount;
        //发射间隔
        public double[] SkipTime;
        //流星速度
        public double[] AttackSpeed;
    }
}

[System.Serializable]
//武器配件信息
public class WeaponPartsInfo
{ 
    //武器名
    public string WeaponName;
    //武器类型
    public int ShotType;
    //武器发射数量
    public int[] ShotCount;
    //跳过时间
    public double[] SkipTime;
    //攻击速度
    public double[] AttackSpeed;
}

[System.Serializable]
//boss奖励信息
public class BossRewardInfo
{
    //档次
    public int GradePoint;
    //奖励类型
    public int[] RewardType;
    //index
    public int[] RewardIndex;
    //数量
    public int[] RewardCount;
}

[System.Serializable]
//武器升级信息
public class UpgradeInfo
{
    //升级后的值
    public double[] Value;
    //武器升级UI
    public int[] UI;
    //消耗材料1
    public int[] Material1;
    //消耗材料1数量
    public int[] Material1Count;
    //消耗材料2
    public int[] Material2;
    //消耗材料2数量
    public int[] Material2Count;
    //消耗价华
    public int[] Price;
}
[System.Serializable]
//解锁技能表
public class StarSkillInfo
{
    //技能类型 
    public int[] Skill;
    //技能参数
    public double[] SkillArg;
    //武器配件的index
    public int[] WeaponParts;
    //武器等级
    public int[] WeaponLev;
}
#endregion
