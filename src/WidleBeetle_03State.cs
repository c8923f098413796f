/*
 * Runs a boss grenade skill. BeginState marks the player's position with a warning projectile, and
 * at 1.7 seconds an effect plays at the boss's right-hand finger bone. From the casting time on,
 * Damage runs every frame: it spawns pairs of random explosions every 0.3 seconds and harms the
 * player once if they are in range along x. The warning is released when the boss stops moving,
 * when damage starts or at EndState, whichever comes first. Damage ends the state after the
 * eleventh burst.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidleBeetle_03State : TSkillState<eSKILL> 
{
    private float castingTime;
    private float currentTime;

    private string rangeEffectName = string.Empty;
    private string damageEffectName = string.Empty;
    private string animEffectName = string.Empty;

    private Vector3 effectPos = Vector3.zero;
    private Vector3 damageEffectPos = Vector3.zero;
    /// <summary>
    /// Countdown in seconds to the next explosion pair; refilled to 0.3 after each pair.
    /// </summary>
    private float damageEffectTerm = 0.3f;

    /// <summary>
    /// Half the explosion width, from Arg1[0]; it bounds both the random scatter and the x-range of
    /// the player hit.
    /// </summary>
    private float damageHalfRadius;

    private float valueX;
    private float valueY;

    private bool damaged;

    private bool showAnimEffect;

    private Projectile warnningEffect;

    private Transform[] children;

    /// <summary>
    /// Arg2 from the skill row: indices 0-2 offset the hand effect's position and 3-5 give its
    /// rotation, so at least six values are needed.
    /// </summary>
    List<float> effectValue;

    private bool playDamageSound;

    /// <summary>
    /// Explosion bursts so far; Damage ends the state once this exceeds 10, which is after 11
    /// bursts.
    /// </summary>
    private int damageEffectCount;

    public WidleBeetle_03State()
    {
        m_eState = eSKILL.WILDBEETLE_03;
    }

    public override void BeginState()
    {
        base.BeginState();

        DataTable.ST_SKILL tbSkill = (DataTable.ST_SKILL)m_arg[0];
        if (tbSkill == null || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        castingTime = tbSkill.CastingTime;

        rangeEffectName = tbSkill.EffectName[0];
        damageEffectName = tbSkill.EffectName[1];
        animEffectName = tbSkill.EffectName[2];

        damageHalfRadius = tbSkill.Arg1[0];
        effectValue = tbSkill.Arg2;

        currentTime = 0f;
        damageEffectTerm = 0.3f;

        valueX = 0f;
        valueY = 0f;

        damaged = false;

        showAnimEffect = false;

        playDamageSound = false;
        damageEffectCount = 0;

        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Grenade", true);

        // Falls back to a fixed point when there is no main character; the target is taken once
        // here and does not follow the player afterwards.
        effectPos = new Vector3(240f, 100f, UnitControlManager.Instance.CurrentBoss.transform.position.z);
        if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null)
        {
            effectPos = UnitControlManager.Instance.MainCharacter.transform.position;
        }
        // Moves the warning 250 units toward negative z; explosions go a further 300.
        effectPos.z -= 250;

        // A stationary projectile with no owner or target, used only as a marker, shown at scale
        // 1.7.
        Projectile.InitData initData = new Projectile.InitData();
        initData.prefabName = rangeEffectName;
        initData.moveSpeed = 0f;
        initData.owner = null;
        initData.targetObj = null;

        warnningEffect = UnitManager.Instance.CreateProjectile(initData, false, false);
        gameSound.PlayOneShotAudio("Wbeetle_Attack_Grenade", eSoundType.FX);

        if (warnningEffect != null)
        {
            warnningEffect.projectileCreateType = eProjectileCreateType.SKILLEFFECT;
            warnningEffect.transform.position = effectPos;
            warnningEffect.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            warnningEffect.gameObject.SetActive(true);
            gameSound.PlayOneShotAudio("Boss_Attack_warn", eSoundType.FX);
        }

        // Cached once so the finger bone can be searched for by name later.
        children = UnitControlManager.Instance.CurrentBoss.unitObject.GetComponentsInChildren<Transform>();
    }

    /// <summary>
    /// The first call removes the warning and plays the explosion sound. Each 0.3-second tick then
    /// spawns two explosions at random offsets around the target. The player hit check repeats each
    /// frame until it succeeds, so a player who walks into the zone later still takes one hit.
    /// </summary>
    void Damage()
    {
        if (damageEffectCount > 10)
        {
            EndState();
            return;
        }

        if (warnningEffect != null)
        {
            warnningEffect.gameObject.SetActive(false);
            warnningEffect.Release();
            warnningEffect = null;
        }

        if (!playDamageSound)
        { 
            gameSound.PlayOneShotAudio("Boss_Skill_Explosion", eSoundType.FX);
            playDamageSound = true;
        }

        damageEffectTerm -= GameTimer.smoothDeltaTime;
        if (damageEffectTerm <= 0f)
        {
            for (int i = 0; i < 2; ++i)
            { 
                damageEffectPos = effectPos;
                damageEffectPos.z -= 300;
                // Random.Range with ints excludes the maximum, and the radius is truncated first:
                // a half radius of 50.7 gives offsets from -50 to 49.
                valueX = Random.Range((int)-damageHalfRadius, (int)damageHalfRadius);
                valueY = Random.Range((int)-damageHalfRadius, (int)damageHalfRadius);

                damageEffectPos.x += valueX;
                damageEffectPos.y += valueY;
				
				HFEffectManager.Instance.PlayEffect(damageEffectName, true, null, damageEffectPos, Vector3.zero, Vector3.one, false);
            }

            damageEffectTerm = 0.3f;

            damageEffectCount++;
        }

        if (!damaged)
        { 
            float posX = 240f;

            if ((UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null))
            {
                posX = UnitControlManager.Instance.MainCharacter.transform.position.x;
            }

            // Only x is tested, so any height within the band counts; without a main character
            // posX is 240, and the flag can be set with no damage dealt.
            if (posX >= effectPos.x - damageHalfRadius && posX <= effectPos.x + damageHalfRadius)
            { 
                if ((UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null))
                {
                    UnitControlManager.Instance.MainCharacter.HarmDamage((int)UnitControlManager.Instance.CurrentBoss.GetGameInfo.attackPower);
                }

                damaged = true;
            }
        }
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        // The warning is dropped early once the boss is no longer moving.
        if (!UnitControlManager.Instance.CurrentBoss.Move && warnningEffect != null)
        { 
            warnningEffect.gameObject.SetActive(false);
            warnningEffect.Release();
            warnningEffect = null;
        }

        currentTime += GameTimer.smoothDeltaTime;

        // Plays once; if no bone named "Bip001 R Finger1" exists, the search repeats every frame.
        if (currentTime >= 1.7f && !showAnimEffect && children != null)
        {
            for (int i = 0; i < children.Length; ++i)
            {
                if (children[i].name == "Bip001 R Finger1")
                { 
                    Vector3 pos = children[i].position;
                    pos.x += effectValue[0];
                    pos.y += effectValue[1];
                    pos.z += effectValue[2];

					// Position is the bone plus the Arg2 offsets, rotation is Arg2[3..5] and scale
					// is 3.
					HFEffectManager.Instance.PlayEffect(animEffectName, true, null, pos, new Vector3(effectValue[3], effectValue[4], effectValue[5]), new Vector3(3f, 3f, 3f), false);

                    showAnimEffect = true;

                    break;
                }
            }
        }

        if (currentTime >= castingTime)
        {
            Damage();
        }
    }

    /// <summary>
    /// Also reached from Damage and from early aborts; the warning is released here if it still
    /// exists, so it does not outlive the state.
    /// </summary>
    public override void EndState()
    {
        if (warnningEffect != null)
        {
            warnningEffect.gameObject.SetActive(false);
            warnningEffect.Release();
            warnningEffect = null;
        }

        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Grenade", false);

            UnitControlManager.Instance.CurrentBoss.UseSkillend();
        }

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
