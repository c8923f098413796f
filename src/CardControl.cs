/*
 * Animates a card and handles its selection. moveToCenter spins the card on Y, then slides it to
 * centerPos while spinning it on Z. It then slides the card back to the position saved in selfPos,
 * and after that it tells CardManager that cards can be touched again. A click counts only when
 * this card's touchEnable is set and CardManager has no selection yet. setShowInfo picks an icon
 * from a fixed list of sprite names and shows the goods count with digit objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.DataTable;

public class CardControl : MonoBehaviour {
    [Header("中心点位置")]
    public Transform centerPos;
    private Vector3 selfPos;
    public GameObject front;
    public GameObject reverse;
    [Header("翻转圈数,以1/4圈为单位")]
    public int flipMax = 50;

    public int cardIndex;
    public NumUI stageNum;
    public GameObject []Num;

    [Header("显示内容")]
    //卡片上的图片
    public tk2dSprite icon;
    string[] mCardSprites = new string[] { "Material01_Active", "Material03_Active", "Revival_Coupon", "Skill_Coupon", "SkillIcon_02", "SkillIcon_04", "myIcon_021", "SkillIcon_03", "StoreIcon_011" };//货币图片
    public CardInfo cardInfo;
    //卡片是否可以点击
    bool touchEnable = false;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    //移动到屏幕正中央
    public void moveToCenter()
    {
        selfPos = transform.localPosition;
        // The card makes six quarter turns on Y over 0.5 s. Only when that spin ends do the slide
        // and a four-quarter Z spin start together.
        StartCoroutine(StartRotateY(6, 0.5f, () =>
       {
           StartCoroutine(MoveAct(selfPos, centerPos.localPosition, time: 0.5f));
           StartCoroutine(StartRotateZ(4, delatTime: 0.5f));
       }));
        
    }

    /// <summary>
    /// When back is true, the card reaches the target, waits 0.3 s, then starts this coroutine
    /// again toward selfPos with back false. That return leg is what re-enables touch.
    /// </summary>
    IEnumerator MoveAct(Vector3 startPos, Vector3 targetPos,float time = 1.5f,bool back = true)
    {
        float curTime = 0;
        while (curTime <= 1)
        {
            yield return null;
            // curTime is a 0 to 1 fraction, so the move lasts about time seconds. Vector3.Lerp
            // clamps the final step, which may pass 1.
            curTime += Time.smoothDeltaTime / time;
            transform.localPosition = Vector3.Lerp(startPos, targetPos, curTime);
        }
        if (back)
        {
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(MoveAct( transform.localPosition, selfPos, 0.5f, false));
            StartCoroutine(StartRotateZ(4, delatTime: 0.5f));
        }
        else
        {
            CardManager.Instance.setTouchEnable(true);
        }
        
    }
    //Y轴翻转
    IEnumerator StartRotateY(int flipMax, float delatTime = 1.5f,System.Action cb = null)
    {
        Vector3 startRot = transform.localEulerAngles;
        // The flipMax parameter hides the field of the same name. Each unit is 90 degrees, so 6
        // gives 540.
        Vector3 targetRot = startRot + new Vector3(0, flipMax * 90, 0);
        float startTime = 0;
        float curTime = 0;
        while (startTime <= 2)
        {
            yield return null;
            startTime += Time.smoothDeltaTime*2 / delatTime;
            // startTime runs from 0 to 2 over delatTime seconds. The eased value t(4-t)/4 gives
            // 0.75 at t=1 and 1 at t=2, so the spin starts fast and slows down.
            curTime = startTime * (4 - startTime) / 4;
            transform.localEulerAngles = Vector3.Lerp(startRot, targetRot, curTime);
        }
       if (cb!=null)
        {

            cb();
        }
    }
    //z轴翻转
    IEnumerator StartRotateZ(int flipMax,float delatTime = 1.5f,System.Action callFun = null)
    {
        Vector3 startRot = transform.localEulerAngles;       
        Vector3 targetRot = startRot + new Vector3(0, 0, flipMax * 90);
        float curTime = 0;
        while (curTime <= 1)
        {
            yield return null;
            curTime += Time.smoothDeltaTime  / delatTime;           
            transform.localEulerAngles = Vector3.Lerp(startRot, targetRot,curTime);
        }
        if(callFun != null)
        {
            callFun();
        }
    }

    //选择卡片
    public void SelectCard()
    {
        Debug.Log("------------------");
        if (!touchEnable||CardManager.Instance.HaveSelect)
        {
            return;
        }
        
        Debug.Log("屏蔽的程度。。。。"+Num.Length);
        // Hides the first five digit objects, so Num needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            Num[i].SetActive(false);
        }
        // Once this is set, later clicks on any card return early.
        CardManager.Instance.HaveSelect = true;
        CardManager.Instance.setSelectIndex(cardIndex);
    }
    //设置卡片可以点击
    public void setTouchEnable(bool enable)
    {
        touchEnable = enable;
    }
    //翻牌
    public IEnumerator showCardInfo(float delatTime,int flipMax,float time)
    {
        if (delatTime!=0)
        {
            yield return new WaitForSeconds(delatTime);
        }
        StartCoroutine(StartRotateY(flipMax, time));
    }
    //设置图标
    public void setShowInfo(CardInfo info)
    {
        cardInfo = info;
        foreach(string name in mCardSprites)
        {
            // When there are several icon names, the manager's IconNameNumber chooses which one to
            // match. Otherwise the first name is used.
            if (info.IconName.Count > 1)
            {
                if (name == (info.IconName[CardManager.Instance.IconNameNumber]))
                {
                    
                    icon.SetSprite(name);
                    stageNum.SetValue(cardInfo.GoodsCount);
                    break;
                }
            }else if (name == (info.IconName[0]))
            {
                icon.SetSprite(name);
                stageNum.SetValue(cardInfo.GoodsCount);
                break;
            }
            
            // This loop runs once for each sprite name checked before the match. It shows one
            // digit object per character of GoodsCount, so a count of 120 turns on Num[0] to
            // Num[2].
            for(int i=0;i<cardInfo.GoodsCount.ToString().Length; i++)
            {
                Num[i].SetActive(true);
            }
        }
    }
}
