using UnityEngine;

/// <summary>
/// GUID_BODY_RUSH, started by GuidBodyRushAction with (enemy, startDelay, moveTime, dashSpeed,
/// rotationSpeed). After startDelay the enemy dashes at dashSpeed, turning toward the main character
/// (rotationSpeed per second) for moveTime, then flies straight on. It carries the BODY_RUSH buff, so
/// it dies when it hits the main character; once off screen it is removed.
/// </summary>
public class GuidBodyRushState : TSkillState<eSKILL>
{
    private Enemy enemy;
    private float startDelay;
    private float moveTime;
    private float dashSpeed;
    private float rotationSpeed;
    private float currentTime;
    private Vector3 moveDir = Vector3.zero;

    public GuidBodyRushState()
    {
        m_eState = eSKILL.GUID_BODY_RUSH;
    }

    public override void BeginState()
    {
        base.BeginState();

        enemy = m_arg[0] as Enemy;
        if (enemy == null)
        {
            EndState();
            return;
        }

        startDelay = (float)m_arg[1];
        moveTime = (float)m_arg[2];
        dashSpeed = (float)m_arg[3];
        rotationSpeed = (float)m_arg[4];

        currentTime = 0f;
        moveDir = new Vector3(0f, -1f, 0f);

        enemy.AddBuff(eSKILL.BODY_RUSH);
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        if (enemy == null || !enemy.gameObject.activeSelf || enemy.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;
        if (currentTime < startDelay)
            return;

        Character target = UnitControlManager.Instance.MainCharacter;
        if (currentTime < startDelay + moveTime && target != null)
        {
            Vector3 toTarget = target.transform.position - enemy.transform.position;
            toTarget.z = 0f;
            toTarget.Normalize();
            moveDir = Vector3.Lerp(moveDir, toTarget, rotationSpeed * GameTimer.smoothDeltaTime);
            moveDir.Normalize();
        }

        Vector3 pos = enemy.transform.position + moveDir * dashSpeed * GameTimer.smoothDeltaTime;
        enemy.transform.position = pos;
        enemy.transform.rotation = Quaternion.LookRotation(Vector3.forward, -moveDir);

        if (pos.y < -200f || pos.y > 1000f || pos.x < -200f || pos.x > 680f)
        {
            enemy.RemoveBuff(eSKILL.BODY_RUSH);
            enemy.ForceDieByTimeLimit();
            EndState();
        }
    }

    public override void EndState()
    {
        enemy = null;

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
