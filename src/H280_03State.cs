/*
 * Plays a scripted boss defeat sequence driven by elapsed time. For the first 3 seconds the boss
 * sinks at its move speed while explosion effects spawn around it. On one frame after that, the
 * destroy animation and a sound start, and the part in slot 4 is detached and told to exit. Until
 * 4 seconds that part rises slowly, and until 5 seconds it rises fast with its booster shown;
 * after that it is forced to die and the state ends. BossExplosionEffect is called in the first
 * three phases and shares its delay and count fields across them.
 */
using UnityEngine;

public class H280_03State : TSkillState<eSKILL>
{
    #region MemberVariable
    private float currentTime;

    private Vector3 bossPos;
    private Vector3 enemyPos;

    private Vector3 bossHitEffectPos;
   
    /// <summary>
    /// Countdown to the next explosion effect, reset to 0.1 seconds after each one.
    /// </summary>
    private float bossHitEffectDelay = 0.1f;
    /// <summary>
    /// Number of explosions spawned so far; BossExplosionEffect stops at 25, which takes about 2.5
    /// seconds at one per 0.1 seconds.
    /// </summary>
    private int bossHitEffectCount = 0;

    private int bossIndex; // 부잢 어디에 붙어있는지 알아보려거드

    /// <summary>
    /// Guards the one-time detach and exit step so it runs on a single frame after the 3 second
    /// mark.
    /// </summary>
    private bool enemyExit;

    /// <summary>
    /// Slot of the part that leaves the boss; BeginState resets it to 4 as well.
    /// </summary>
    private int slotIndex = 4;
    #endregion

    #region Property
    #endregion

    #region Base
    public H280_03State()
    {
        m_eState = eSKILL.H280_03;
    }

    public override void BeginState()
    {
        base.BeginState();

        UnityEngine.DataTable.ST_SKILL skillInfo = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
        if (skillInfo == null || UnitControlManager.Instance.CurrentBoss == null)
        {
            EndState();
            return;
        }
     

        bossIndex = (int)skillInfo.Arg1[0];


        currentTime = 0.0f;


        // Starting position; later frames change only its y and write the whole vector back, so
        // each write uses the x and z stored here.
        bossPos = UnitControlManager.Instance.CurrentBoss.gameObject.transform.position;
       
        enemyExit = false;
        // Reset here as well as in the field initialisers, so a repeated BeginState on this object
        // starts from the same values as a fresh one.
        bossHitEffectDelay = 0.1f;
        bossHitEffectCount = 0;
        slotIndex = 4;

        // Attack and booster are stopped before the sinking movement begins.
        UnitControlManager.Instance.CurrentBoss.SetAttack(false);
        UnitControlManager.Instance.CurrentBoss.StopBooster();
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        currentTime += GameTimer.smoothDeltaTime;

        if (currentTime <= 3.0f)
        {
            // Per-second speed times frame time; for example, moveSpeed 100 at 0.02 seconds per
            // frame lowers y by 2.
            float bossMoveSpeed = GameTimer.smoothDeltaTime * UnitControlManager.Instance.CurrentBoss.moveSpeed;
            bossPos.y -= bossMoveSpeed;
            UnitControlManager.Instance.CurrentBoss.gameObject.transform.position = bossPos;

            BossExplosionEffect();
           
        }
        else
        { // 스킬 진행 인살 나갈때까지 기다린다.
            if (!enemyExit)
            {
                
                UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Destroy", true);

                gameSound.PlayOneShotAudio("HE280_off", eSoundType.FX);
                
                #region 나갈때까지 기다림
                // 부잢 스킬 나가게 만들자.
                if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null)
                {
                    // Unparenting stops the part from following the sinking boss, and its world
                    // position at that moment becomes the start point for the rise below.
                    UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.transform.parent = null; // 부잢 언패런츠

                    enemyPos = UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.transform.position; // 부잢 위치 구하고
                    
                    if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject != null)
                    {
                        UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.SetTrigger("Exit"); // 나와
                    }
                }
                #endregion


                enemyExit = true;
            }

            if (currentTime <= 4.0f)
            {
                
                // 60 units per second; between 3 and 4 seconds the part rises about 60 units.
                float exitSpeed = GameTimer.smoothDeltaTime * 60.0f;
                enemyPos.y += exitSpeed;

                if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null)
                {
                    UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.transform.position = enemyPos; // 부잢 위로 올라가게
                }
                BossExplosionEffect();
            }
            else if (currentTime <= 5.0f)
            {
                // 800 units per second from 4 to 5 seconds, roughly thirteen times the earlier
                // rise rate.
                float exitSpeed = GameTimer.smoothDeltaTime * 800.0f;
                enemyPos.y += exitSpeed; // 부잢 점점 떠나간다.

                if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null)
                {
                    UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.transform.position = enemyPos;
                    UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.ShowBooster(true); // 째트
                }

                BossExplosionEffect();
            }
            else
            {
                // Reached on the first frame past 5 seconds; the part is destroyed through
                // ForceDieByTimeLimit, and the state ends without spawning further effects.
                if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null)
                {
					bossHitEffectPos = UnitControlManager.Instance.CurrentBoss.transform.position;
					bossHitEffectPos.z -= 30f;

                    UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.ForceDieByTimeLimit(); // 폭발시킨다.
                }

                EndState();
                return;
            }
        }

    }

    /// <summary>
    /// Spawns one explosion effect and sound every 0.1 seconds at a random offset from the boss, up
    /// to 25 in total; the delay counts down only while the caller keeps calling this method.
    /// </summary>
    private void BossExplosionEffect()
    {
        if (bossHitEffectCount >= 25)
            return;

        bossHitEffectDelay -= GameTimer.smoothDeltaTime;
        if (bossHitEffectDelay <= 0.0f)
        {
            bossHitEffectPos = UnitControlManager.Instance.CurrentBoss.transform.position;
			bossHitEffectPos.z -= 30f;

            gameSound.PlayOneShotAudio("Explosion1", eSoundType.FX);

            // Unity's integer Random.Range excludes the upper bound, so x shifts by -200 to 199
            // and y by -150 to 39, which places most blasts below the boss position.
            bossHitEffectPos.x += Random.Range(-200, 200);
            bossHitEffectPos.y += Random.Range(-150, 40);

            HFEffectManager.Instance.PlayEffect("Explosion", true, null, bossHitEffectPos, Vector3.zero, Vector3.one, false);
            bossHitEffectCount++;

            bossHitEffectDelay = 0.1f;
        }
    }

    /// <summary>
    /// Reports the end of the skill to the boss, if one is still present, and removes this state
    /// from its caller.
    /// </summary>
    public override void EndState()
    {
        if (UnitControlManager.Instance.CurrentBoss != null)
			UnitControlManager.Instance.CurrentBoss.UseSkillend();

        base.EndState();
        m_caller.RemoveState(m_eState);
    }



   
    #endregion

}
