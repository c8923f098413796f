/*
 * Shop header showing jewel and Ray balances and the level with its experience blocks. The account
 * buttons refresh both balances, play a click, and open a shop popup; when quick pay is
 * configured, the jewel button instead calls StarGiftBab with 41 and saves. SetStageSeal gates
 * content by the highest cleared stage.
 */
using UnityEngine;

public class GamePropertyStoreUI : MonoBehaviour
{
    // namecard 관련
    public tk2dTextMesh myJewel;
    public tk2dTextMesh levelText;
    public GameObject[] guage;

    // ray 
    public tk2dTextMesh myRayText;

    /// <summary>
    /// Fills the experience blocks by progress between the totals for level - 1 and level. Example:
    /// totals 100 and 300 with 200 exp give 0.5, which on 10 blocks lights indices 0 to 5. Lerp
    /// clamps the fraction, so at least block 0 is always lit.
    /// </summary>
    public void SetLevel(int level)
    {
        levelText.text = level.ToString();

        int level_Max = DataManager.Instance.GetMaxExp(level);
        int level_Min = DataManager.Instance.GetMaxExp(level - 1);

        // 현재경험치(EXP)에서 최소경험치(level_Min)을 뻄
        int currentEXP = (int)DataManager.Instance.GetAccountData.exp.Value - level_Min;

        //레벨 1일때를 처리
        if (level == 1)
        {
            // At level 1 the blocks are left exactly as they were.
            return;
        }

        //경험치 게이지(한칸의)를 생성
        float prob = (float)currentEXP / (float)(level_Max - level_Min);

        //전체 경험치 블럭을 가져옴.
        //생성된 경험치 블럭 갯수 
        int countBLock = (int)Mathf.Lerp(0f, guage.Length, prob);

        for (int i = 0; i < guage.Length; ++i)
        {
            if (i <= countBLock)
            {
                guage[i].SetActive(true);
            }
            else
            {
                guage[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 재화상점의 젬을 초기 세팅한다.
    /// </summary>
    public void SetJewelCoinText()
    {
        myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
    }

    public void SetJewelText(string jewel)
    {
        myJewel.text = jewel;
    }

    public void OnAccountJewel()
    {
        SetJewelCoinText();
        SetRatText();
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);

        Debug.Log(" 这里22");

        // Quick pay replaces the shop popup with a direct StarGiftBab(41) call followed by a save.
        if (GlobalData.GiftConfig.Instance.quickPay)
        {
            Debug.Log("缺乏钻石;41");
            DataManager.Instance.StarGiftBab(41);
            DataManager.Instance.SaveToPlayerPrefabs();
        }
        else
        {
            PopupManager.Instance.OpenPopup("PropertyShop", 0, null, null).GetComponent<PropertyStorePopup>();

        }
    }

    public void myOnAccountRay()
    {
        SetJewelCoinText();
        SetRatText();
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray", 0, null, null).GetComponent<PropertyShopPopup_Ray>();
    }

    /// <summary>
    /// Returns false and opens the two-string default popup when the requested index is above the
    /// highest cleared stage. It returns true when it is at or below.
    /// </summary>
    public bool SetStageSeal(int index)
    {
        AccountData.AccountDataInfo data = DataManager.Instance.GetAccountData;

        if (data.clearStageIndex.Value < index)
        {
            PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000001", "ST_SHOP_EVENT_000002");
            return false;
        }

        return true;
    }

    public void SetRatText()
    {
        myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
    }

    private void ShowPropertyShop()
    {
        PopupManager.Instance.OpenPopup("PropertyShop", 0, null, null).GetComponent<PropertyStorePopup>();
        Debug.Log("这里3333");
    }
    private void ShowPropertyShopPopup_Ray()
    {
        PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray", 0, null, null).GetComponent<PropertyShopPopup_Ray>();
    }
}
