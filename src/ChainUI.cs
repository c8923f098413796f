/*
 * Chain gauge panel for the main character's skill purchase. BuyMainCharacterSkill pauses
 * GameTimer, holds input and opens the purchase window. A purchase hides the buy button and resets
 * the chain gauge. A cancel runs a 3-step countdown before the game resumes. Both countdowns run
 * on DateTime ticks, 10,000,000 per second: steps are 0.5 s for the cancel count and 2 s for the
 * cooldown. When a countdown ends, the buy button is shown or hidden as last requested through
 * SetSkillBuyBtn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChainUI : MonoBehaviour
{
    public SkillPurchase skillPurchase;
    public Animator chainAni;
    public GameObject skillBtn;
    public GameObject skillBuyBtn;
	
	public tk2dSprite countText;
    public tk2dSprite skillCoolCountText;
	
	public int setCoolTime = 0;

    public GameObject ImageCD;

    /// <summary>
    /// Readonly and never assigned, so it stays at its default of 0.
    /// </summary>
    private readonly float updateTime;
    private float currentUpdateTime;

    private UnitControlManager unitControlManagerInstance = null;

    private long tick;
    private long prevTick;

    private long coolTick;
    private long coolPrevTick;

    private int coolTime = 0;
    public int CoolTime
    {
        get { return coolTime; }
    }

    public bool PauseSkillBuyCount { get; set; }

    public bool PauseCoolCount { get; set; }

    /// <summary>
    /// Requested buy-button visibility. It is applied only when CloseCount or CoolCount finishes.
    /// </summary>
    private bool showBuyBtn;

    private int mBuyNumberSkill = 0;
    public int BuyNumberSkill
    {
        get { return mBuyNumberSkill; }
        set { mBuyNumberSkill = value; }
    }

    //---------------------------------------------------------------
    // Public Methods

    public void Init()
    {
        countText.gameObject.SetActive(false);
        // 5,000,000 ticks is 0.5 s per cancel step, and 20,000,000 below is 2 s per cooldown step.
        tick = 5000000L;
        prevTick = 0L;

        coolTick = 20000000L;
        coolPrevTick = 0L;
        coolTime = 0;

        PauseCoolCount = false;

        showBuyBtn = false;

        if (chainAni == null)
        {
            return;
        }

        if (chainAni.gameObject.activeSelf == false)
        {
            return;
        }

        chainAni.SetInteger("Chain", 0);

        // Init exits early while the chain animator is missing or inactive, and the manager is not
        // cached then. BuyMainCharacterSkill and OnBuySkill then return without doing anything.
        unitControlManagerInstance = UnitControlManager.Instance;
    }

    public void SetChainStep(int step)
    {
        if (chainAni == null)
        {
            return;
        }

        if (chainAni.gameObject.activeSelf == false)
        {
            return;
        }

        chainAni.SetInteger("Chain", step);
    }

    public void LateUpdate()
    {
        currentUpdateTime += GameTimer.smoothDeltaTime;

        if (updateTime < currentUpdateTime)
        {
            currentUpdateTime -= updateTime;
        }
    }

    /// <summary>
    /// Disables the skill button's collider while the buy button is requested, and records the
    /// request. A show request is ignored while the buy button is already active.
    /// </summary>
    public void SetSkillBuyBtn(bool show)
    {
        if (skillBtn == null || skillBuyBtn == null)
        {
            return;
        }

        if (show == true && skillBuyBtn.activeSelf == true)
        {
            return;
        }

        if (skillBtn.collider2D != null)
        {
            skillBtn.collider2D.enabled = !show;
        }

        showBuyBtn = show;
    }

    public void BuyMainCharacterSkill()
    {
        if (unitControlManagerInstance == null)
        {
            return;
        }

        if (unitControlManagerInstance.MainCharacter == null)
        {
            return;
        }

        if (unitControlManagerInstance.MainCharacter.ActSkill == true)
        {
            return;
        }

        // The game timer and input stay frozen until the cancel countdown ends. Nothing in this
        // class lifts them on a purchase.
        GameTimer.Pause = true; // 메인캐릭터 스킬 구입창 열면 0.1초일때 스킬 광클에대비해서 소스들어감
        InputManager.Instance.IsHold = true;

        skillPurchase.Open(OnBuySkill, OnBuySkillCancel);
    }

    public void OnBuySkill()
    {
        if (unitControlManagerInstance == null)
        {
            return;
        }

        SetSkillBuyBtn(false);
        unitControlManagerInstance.ResetChainGage();
    }

    public void OnBuySkillCancel()
    {
        prevTick = System.DateTime.Now.Ticks;
        tick = 5000000L;

        StartCoroutine(CloseCount());
    }

    private IEnumerator CloseCount()
    {
        countText.gameObject.SetActive(true);
        skillCoolCountText.gameObject.SetActive(false);

        int time = 3;
        countText.SetSprite("j3");

        while (time > 0)
        {
            // Subtracts the real time since the last frame. When a 0.5 s step runs out, the step
            // refills; the remainder is not carried over.
            tick -= System.DateTime.Now.Ticks - prevTick;
            prevTick = System.DateTime.Now.Ticks;

            if (tick < 0L)
            {
                tick = 5000000L;

                // While paused, the steps keep refilling but the count does not drop, so the
                // countdown holds on its current number.
                if (PauseSkillBuyCount == false)
                {
                    time--;
                }

                if (time > 0)
                {
                    countText.SetSprite("j" + time);
                }
            }
            yield return 0;
        }

        if (time <= 0)
        {
            countText.gameObject.SetActive(false);
            GameTimer.Pause = false;
            InputManager.Instance.IsHold = false;
            skillBuyBtn.SetActive(showBuyBtn);
        }

        // StopAllCoroutines also stops a running CoolCount on this component.
        StopAllCoroutines();
    }

    /// <summary>
    /// The caller must start this. It counts setCoolTime down once every 2 s of real time, showing
    /// sprite "d" plus the remaining count. Example: setCoolTime 3 shows d3, d2, d1 and ends after
    /// about 6 s.
    /// </summary>
    public IEnumerator CoolCount()
    {
        skillCoolCountText.gameObject.SetActive(true);

        coolTime = setCoolTime;
        skillCoolCountText.SetSprite("d" + setCoolTime);

        coolPrevTick = System.DateTime.Now.Ticks;
        coolTick = 20000000L;

        while (coolTime > 0)
        {
            coolTick -= System.DateTime.Now.Ticks - coolPrevTick;
            coolPrevTick = System.DateTime.Now.Ticks;

            if (coolTick < 0L)
            {
                coolTick = 20000000L;

                if (PauseCoolCount == false)
                {
                    coolTime--;
                }

                if (coolTime > 0)
                {
                    skillCoolCountText.SetSprite("d" + coolTime);
                }
            }
            yield return 0;
        }

        if (coolTime <= 0)
        {
            skillCoolCountText.gameObject.SetActive(false);
            skillBuyBtn.SetActive(showBuyBtn);
        }

        StopCoroutine("CoolCount");
    }
}
