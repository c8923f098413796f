/*
 * Runs the card-flip reward panel. On start it spawns one card per configured position, and after
 * 1.5 seconds it sends them all to the center with touch off. LoadCardInfo must run before a card
 * is picked, because it fills the card table and the weight total that setSelectIndex draws from.
 * Picking a card rolls a weighted reward, reveals it and deals the remaining entries to the other
 * cards; two seconds later it shows the buttons and a popup and grants the reward through AddData.
 * The paid claim-all goes through PayControl with SDKBuy as its callback, and CloseObject fades
 * the panel out and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalData;
using LitJson;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public CardControl[] cards;
    private static CardManager _instance;
    /// <summary>
    /// Index of the picked card. It stays -1 until setSelectIndex runs, and showBtnGetAll uses it
    /// as an array index.
    /// </summary>
    int selectIndex = -1;
    public bool HaveSelect;
    /// <summary>
    /// True until a card is picked. SDKBuy checks it to decide whether it must still flip every
    /// card face up.
    /// </summary>
    private bool open = true;
    public Transform center;
    public Vector3[] cardPos;

    public GameObject CardPrefab;

    public GameObject freeGet;

    public GameObject BtnGetAll;

    public GameObject BtnCancel;


    //配置表数据
    DataTable.CardInfo[] CardsInfo;
    /// <summary>
    /// Sum of the Prob weights of the loaded entries, used as the exclusive upper bound of the roll
    /// in setSelectIndex. LoadCardInfo adds to it on each call.
    /// </summary>
    int CountProb = 0;

    /// <summary>
    /// Icon variant of a trap-item reward. AddData reads it when the reward kind is 2.
    /// </summary>
    public int IconNameNumber;
    private int CountPayCode = 0;
    private int mtype = 0;

    public GamePropertyStoreUI gamePropertyStoreUI;

    public tk2dTextMesh Price;

    public static CardManager Instance
    {
        get
        {
            return _instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Instance is null until this Start has run.
        _instance = this;
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }


    IEnumerator MoveToCenter()
    {
        // Waits 1.5 seconds before gathering the cards. The cards stay untouchable until something
        // calls setTouchEnable(true).
        yield return new WaitForSeconds(1.5f);
        HaveSelect = false;
        foreach (CardControl card in cards)
        {
            // Resets rotation so every card starts the gather facing front.
            card.transform.localEulerAngles = new Vector3(0, 0, 0);
            card.moveToCenter();
            card.setTouchEnable(false);
        }
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Init()
    {
        // Creates one card per cardPos entry, so the card count, the CardsInfo length and the
        // loops in setSelectIndex all match.
        cards = new CardControl[cardPos.Length];
        for (int i = 0; i < cardPos.Length;i++ )
        {
            GameObject  card = Instantiate(CardPrefab) as GameObject;
            // Cards are parented under the BG child, so cardPos values are local to BG.
            card.transform.parent = transform.FindChild("BG");
            card.transform.localPosition = cardPos[i];
            card.transform.localScale = new Vector3(0.9f,0.9f,1);
            cards[i] = card.GetComponent<CardControl>();
            cards[i].cardIndex = i;
            cards[i].centerPos = center;
        }
        StartCoroutine(MoveToCenter());
    }
    /// <summary>
    /// Loads the card info.类型0普通，1高级。
    /// </summary>
    public void LoadCardInfo(int type = 0)
    {
        DataManager dataCtrInctance = DataManager.Instance;

        // CardPrice is a string in hundredths, and integer division drops the remainder, so "650"
        // shows as 6.
        Price.text = (int.Parse(GiftConfig.Instance.CardPrice) / 100).ToString();

        // The type argument is always replaced here: player mode 0 selects type 0 entries, and any
        // other mode selects type 1.
        if ((int)dataCtrInctance.GetAccountData.playerMode == 0)
        {
            type = 0;


        }
        else
        {
            type = 1;
        }
        mtype = type;
        Debug.Log("模式。。。。" + type);

        CardsInfo = new DataTable.CardInfo[cardPos.Length];
        // Copies the first cardPos.Length table rows of that type, in table order. The table must
        // hold at least that many rows of the type, or the tail slots stay null.
        for (int i = 0, j = 0; i < DataManager.Instance.dataTable.CardInfos.Count && j < cardPos.Length; i++)
        {
            if (DataManager.Instance.dataTable.CardInfos[i].Type == type)
            {
                CardsInfo[j++] = DataManager.Instance.dataTable.CardInfos[i];
                CountProb += DataManager.Instance.dataTable.CardInfos[i].Prob;
                CountPayCode += DataManager.Instance.dataTable.CardInfos[i].payCode;

            }
        }

    }

    public void setSelectIndex(int index)
    {
        Debug.Log(index);
        open = false;
        selectIndex = index;

        int CardInfoIndex = 0;

        // The roll lies in [0, CountProb), because the int overload of Range excludes its upper
        // bound.
        int RandInt = UnityEngine.Random.Range(0, CountProb);

        int ProbSum = 0;

        int number = 0;

        Debug.Log("selectIndex...." + selectIndex);

        // Walks a running weight sum. With weights 10, 20 and 30 the total is 60; a roll of 25
        // passes 10, is covered by 30 at i = 1 and picks entry 1. If no entry is reached, entry 0
        // stays chosen.
        for (int i = 0; i < CardsInfo.Length; i++)
        {
            ProbSum += CardsInfo[i].Prob;
            if (RandInt < ProbSum)
            {
                CardInfoIndex = i;
                break;
            }
        }

        Debug.Log(CardInfoIndex);
        // Only entry position 2 gets a random icon variant from 0 to 3; every other reward uses
        // variant 0.
        if (CardInfoIndex == 2)
        {
            IconNameNumber = UnityEngine.Random.Range(0, 4);
        }
        else
        {
            IconNameNumber = 0;
        }



        // The other cards take the remaining entries in order, skipping the drawn one. With six
        // cards, card 1 picked and entry 2 drawn, cards 0, 2, 3, 4 and 5 get entries 0, 1, 3, 4
        // and 5, so no entry shows twice.
        for (int i = 0; i < cards.Length; i++)
        {
            if (i == index)
            {

                cards[i].setShowInfo(CardsInfo[CardInfoIndex]);
                cards[i].StartCoroutine(cards[i].showCardInfo(0f, cards[i].flipMax, 1f));
            }
            else
            {
                //如果取到重复的牌型，则取下一个
                if (number == CardInfoIndex)
                {
                    number++;
                }
                cards[i].setShowInfo(CardsInfo[number++]);
                cards[i].StartCoroutine(cards[i].showCardInfo(1f, cards[i].flipMax, 1f));
            }
        }


        StartCoroutine(showBtnGetAll());
    }

    IEnumerator showBtnGetAll()
    {
        // Two-second pause after the flips start, before the buttons and popup appear.
        yield return new WaitForSeconds(2f);
        freeGet.SetActive(false);
        BtnGetAll.SetActive(true);
        BtnCancel.SetActive(true);

        Debug.Log("IconNameNumber..." + IconNameNumber + ", selectIndex" + selectIndex);
        Debug.Log("....." + cards[selectIndex].cardInfo.Index);
        PopupManager.Instance.OpenPurchaseConfirmPopup(cards[selectIndex].cardInfo.IconName[IconNameNumber], "x" + cards[selectIndex].cardInfo.GoodsCount, null);
        string IconName = cards[selectIndex].cardInfo.IconName[IconNameNumber];
        int index = cards[selectIndex].cardInfo.Index;
        int GoodsCount = cards[selectIndex].cardInfo.GoodsCount;
        // Grants the picked card's reward using the card's own Index as the reward kind, so the
        // grant follows the table row, not the card position.
        AddData(index, GoodsCount);

    }

    public void setTouchEnable(bool enable)
    {
        foreach (CardControl cardControl in cards)
        {
            if (null != cardControl)
            {
                cardControl.setTouchEnable(enable);
            }
        }
    }

    /// <summary>
    /// Gets all.一键领取
    /// </summary>
    public void getAll()
    {
        DataManager dataManager = DataManager.Instance;
        Debug.Log("CardPayCode..." + GiftConfig.Instance.CardPayCode);
        Debug.Log("CardPayCode..." + GiftConfig.Instance.CardPrice);

        // The payment result arrives through SDKBuy; nothing is granted here.
        PayControl.Instance.Pay(GiftConfig.Instance.CardPayCode, GiftConfig.Instance.CardPrice, "1", this.name, string.Empty, string.Empty, string.Empty, SDKBuy);
        DataManager.Instance.SaveToPlayerPrefabs();

    }

    private void SDKBuy(bool success, string ssid, string pbid)
    {

        DataManager dataManager = DataManager.Instance;
        Debug.Log("购买。。。");
        if (!success)
        {

            return;
        }
        if (success)
        {
            BtnCancel.SetActive(true);
            Debug.Log("是否再翻牌。。。" + open);
            // If no card was picked yet, every card is first filled in CardsInfo order and
            // flipped, so the whole set is shown.
            if (open)
            {
                int CardInfoIndex = 0;

                for (int i = 0; i < cards.Length; i++)
                {
                    cards[i].setShowInfo(CardsInfo[CardInfoIndex++]);
                    cards[i].StartCoroutine(cards[i].showCardInfo(1f, cards[i].flipMax, 1f));
                }
            }

            // Grants six cards, passing the loop position as the reward kind, and queues one
            // reward entry per card with icon variant 0. At least six cards must exist.
            for (int i = 0; i < 6; i++)
            {

                AddData(i, cards[i].cardInfo.GoodsCount);
                dataManager.GetGlobalGameData.SetRewardContentsData(cards[i].cardInfo.IconName[0],
                cards[i].cardInfo.GoodsCount + "", 0, 0);
            }

            Debug.Log("弹框的数量。。。。。" + dataManager.GetGlobalGameData.rewardContentsDataQueue.Count);
            // Only the first queued entry is opened as a popup here; the rest stay in the queue.
            if (dataManager.GetGlobalGameData.rewardContentsDataQueue.Count > 0)
            {
                GlobalData.ReceiveContentsData data = dataManager.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
                PopupManager.Instance.OpenPopup("RewardConfirm", 0, null, null, new object[] { data.iconImgName, "x" + data.desc});
            }

            DataManager.Instance.GetAccountData.CloseBox = false;

            BtnGetAll.SetActive(false);

            if (gamePropertyStoreUI != null)
            {
                gamePropertyStoreUI.myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
                gamePropertyStoreUI.myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
            }

        }

    }

    public void CloseObject()
    {
        StartCoroutine(FadeOut(0.5f));
    }


    IEnumerator FadeOut(float delatTime)
    {
        float curTime = 0;

        while (curTime <= 1f)
        {
            yield return null;
            // Dividing by the duration makes curTime reach 1 after about delatTime seconds. With
            // 0.5 it rises by about twice the frame time each frame.
            curTime += Time.smoothDeltaTime / delatTime;
            // Child sprites are fetched again every frame, so sprites added during the fade are
            // faded too.
            foreach (tk2dSprite render in transform.GetComponentsInChildren<tk2dSprite>())
            {
                try
                {
                    Color color = render.GetComponent<tk2dSprite>().color;
                    color.a = Mathf.Lerp(1, 0, curTime);
                    render.GetComponent<tk2dSprite>().color = color;
                }
                catch (Exception e)
                {
                    render.enabled = false;
                    Debug.Log(e);
                    throw;
                }
            }
        }
        // Destroys the whole panel once the fade ends, so CloseObject is a one-way exit.
        GameObject.Destroy(this.gameObject);
    }


    private void AddData(int index, int goodsCount)
    {

        DataManager dataManager = DataManager.Instance;

        // Both totals are computed up front, but only cases 3 and 4 store them. For example,
        // material 1 at 40 plus 5 goods becomes 45.
        int ratText = dataManager.GetAccountData.GetMaterial(1);
        int jewel = dataManager.GetAccountData.GetMaterial(3);


        ratText = ratText + goodsCount;

        jewel = jewel + goodsCount;


        // index is the reward kind. Kinds 0 and 1 go through SaveJewel; 2 adds one of an item
        // chosen by IconNameNumber; 3 and 4 set materials 1 and 3; 5 goes through SaveRatText. Any
        // other value grants nothing but still saves.
        switch (index)
        {
            //钻石
            case 0:
            case 1:
                dataManager.GetAccountData.SaveJewel(goodsCount);
                break;
            //陷阱道具
            case 2:

                if (IconNameNumber == 0)
                {
                    dataManager.GetAccountData.itemData.shopItem[1].Value = dataManager.GetAccountData.itemData.shopItem[1].Value + (uint)(1);
                }
                if (IconNameNumber == 1)
                {
                    dataManager.GetAccountData.itemData.shopItem[0].Value = dataManager.GetAccountData.itemData.shopItem[0].Value + (uint)(1);
                }
                if (IconNameNumber == 2)
                {
                    dataManager.GetAccountData.itemData.respawnCount.Value = dataManager.GetAccountData.itemData.respawnCount.Value + (uint)(1);
                }
                if (IconNameNumber == 3)
                {
                    dataManager.GetAccountData.itemData.skillChargeCount.Value = dataManager.GetAccountData.itemData.skillChargeCount.Value + (uint)(1);
                }
                if (IconNameNumber == 4)
                {
                    dataManager.GetAccountData.itemData.shopItem[2].Value = dataManager.GetAccountData.itemData.shopItem[2].Value + (uint)(1);
                }

                break;
            //书币
            case 3:
                dataManager.GetAccountData.SetMaterial(1, ratText);
                break;
            //摇钱树
            case 4:
                dataManager.GetAccountData.SetMaterial(3, jewel);
                break;
            case 5:
                dataManager.GetAccountData.SaveRatText(goodsCount);
                break;
        }

        // Refreshes the store's currency labels when a store is linked, then persists the data.
        if (gamePropertyStoreUI != null)
        {
            gamePropertyStoreUI.myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
            gamePropertyStoreUI.myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
        }

        DataManager.Instance.SaveToPlayerPrefabs();

    }
}
