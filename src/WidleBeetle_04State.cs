using UnityEngine;

/// <summary>
/// WILDBEETLE_04: the beetle lowers its horn ("Rush") and takes aim at the main character during the
/// casting time, then charges to that spot and flies back to where it started, hitting on contact
/// with SkillActDamage (Arg1 by level). The skill ends after RunTime.
/// </summary>
public class WidleBeetle_04State : TSkillState<eSKILL>
{
    private float castingTime;
    private float runTime;
    private float currentTime;
    private bool charge;

    private Vector3 orignPos = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;

    public WidleBeetle_04State()
    {
        m_eState = eSKILL.WILDBEETLE_04;
    }

    public override void BeginState()
    {
        base.BeginState();

        charge = false;
        DataTable.ST_SKILL tbSkill = (DataTable.ST_SKILL)m_arg[0];
        Boss boss = UnitControlManager.Instance.CurrentBoss;
        if (tbSkill == null || boss == null || boss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        castingTime = tbSkill.CastingTime;
        runTime = tbSkill.RunTime;
        currentTime = 0f;

        orignPos = boss.transform.position;
        targetPos = orignPos;

        boss.SkillActDamage = (int)tbSkill.Arg1[boss.GetGameInfo.level - 1];
        boss.unitObject.SetBool("Rush", true);

        if (boss.skillCollisionCollider != null)
            boss.skillCollisionCollider.enabled = true;

        gameSound.PlayOneShotAudio("Boss_Attack_warn", eSoundType.FX);
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        Boss boss = UnitControlManager.Instance.CurrentBoss;
        if (boss == null || boss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;

        if (currentTime < castingTime)
        {
            // aim at where the main character is now
            if (UnitControlManager.Instance.MainCharacter != null)
            {
                targetPos = UnitControlManager.Instance.MainCharacter.transform.position;
                targetPos.z = orignPos.z;
            }
            return;
        }

        if (currentTime >= runTime)
        {
            EndState();
            return;
        }

        // first half: charge to the target, second half: back to the start
        charge = true;
        float half = (runTime - castingTime) * 0.5f;
        float t = (currentTime - castingTime) / half;
        boss.transform.position = t < 1f ? Vector3.Lerp(orignPos, targetPos, t) : Vector3.Lerp(targetPos, orignPos, t - 1f);
    }

    public override void EndState()
    {
        Boss boss = UnitControlManager.Instance.CurrentBoss;
        if (boss != null)
        {
            boss.unitObject.SetBool("Rush", false);

            if (boss.skillCollisionCollider != null)
                boss.skillCollisionCollider.enabled = false;

            if (boss.GetGameInfo.life > 0 && charge)
                boss.transform.position = orignPos;

            boss.UseSkillend();
        }

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
