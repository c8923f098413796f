using UnityEngine;

#pragma warning disable 0649

/// <summary>
/// Runs the daily attendance screen. Awake builds the day slots, advances the gift streak and the
/// total day counter, saves today's date, and marks milestone days 3, 8, 12, 20 and 30. On those
/// days the receive button lets OnReceive queue the table's rewards, show the first one in a
/// confirm popup and swap the box sprites. The next button loads the main menu.
/// </summary>
public class Attendance : MonoBehaviour
{
    //起始位置
    public GameObject parent;
    public tk2dTextMesh addReward;
    public tk2dTextMesh titleText;
    public tk2dTextMesh nextBtnText;
    //位置角标 
    public Vector3[] dayItemPos;
    //进度条变长
    public tk2dUIProgressBar bar;
    /// <summary>
    /// The total attendance day count after today's visit, as a float so the progress bar can
    /// divide it.
    /// </summary>
    private float today;
    public GameObject[] TianShu_Num;
    public NumUI TianShu_Num2;
    public GameObject OnReceive_Button;
    public GameObject NextBtn;
    private readonly string PATH = "Prefabs/MainMenu/AttendanceItem";
    /// <summary>
    /// Set only on milestone days. SetContents clears it so rewards are granted once per screen.
    /// </summary>
    public bool ContentActive { get; set; }

    public AttendSubPopup subPopup;
    private int index;
    public GameSound gameSound;
    public SoundManager soundManager;
    public GameObject beiguang;
    public Vector3[] beiguangPos;

    public tk2dSprite[] Box;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Create runs before SaveDateTime on purpose. This way CheckResetItem inside Create still sees
    /// the previous visit's date. index is read after Create has already advanced everydayIndex, so
    /// it is today's day number.
    /// </summary>
    public void Init()
    {
        beiguang.SetActive(false);
        CameraManager.Instance.ShowLoading(false);
        
        soundManager.InstanceInit();

        gameSound.Init();
        gameSound.PlayAudio("Main_BGM", true, eSoundType.FX);

        Create();

        DataManager.Instance.GetAccountData.SaveDateTime();
        DataManager.Instance.SaveToPlayerPrefabs();

        DataManager data = DataManager.Instance;

        index = (int)data.GetAccountData.dateData.everydayIndex.Value;

        if (index == 3 || index == 8 || index == 12 || index == 20 || index == 30)
        {
            ContentActive = true;
            OnReceive_Button.SetActive(true);
            NextBtn.SetActive(false);
        }
        data.GetAccountData.dateData.todayAttend = false;

        Showbeiguang();
    }

    /// <summary>
    /// Rebuilds the day slots from dayItemPos. The streak restarts at 0 when it has run past the
    /// last slot or the last visit was not yesterday. Example: with 7 slots, yesterday's visit and
    /// giftPresentIndex 2, slots 0–1 show as claimed, slot 2 is today's and the index becomes 3. If
    /// a day was missed, slot 0 is today's and the index becomes 1.
    /// </summary>
    private void Create()
    {
        AccountData.AccountDataInfo accData = DataManager.Instance.GetAccountData;
        GameObject Asset = Resources.Load(PATH) as GameObject;
        int day = 0;
        
        if (accData.dateData.giftPresentIndex.Value >= (uint)dayItemPos.Length || !accData.CheckResetItem())
        {
            accData.dateData.giftPresentIndex.Value = 0;
        }

        for (int i = 0; i < dayItemPos.Length; i++)
        {
            GameObject go = Instantiate(Asset) as GameObject;
            go.transform.parent = parent.transform;
            go.transform.localPosition = dayItemPos[i];

            AttendanceItem item = go.GetComponent<AttendanceItem>();
            if (i <= accData.dateData.giftPresentIndex.Value)
            {
                if( i == accData.dateData.giftPresentIndex.Value) {
                    // Only today's slot returns a value, and that value is the count shown by
                    // SetText.
                    day = item.Init(true, i, true);
                } else {
                    item.Init(true, i, false);
                }
            }
            else
            {
                item.Init(false, i, false);
            }
        }
        SetText(day);
        accData.dateData.giftPresentIndex.Value = accData.dateData.giftPresentIndex.Value + 1;

        // The total counter wraps after the last table row and is then advanced, so it runs from 1
        // to the table's row count.
        if (accData.dateData.everydayIndex.Value >= DataManager.Instance.dataTable.st_everydayattend.Count)
        {
            accData.dateData.everydayIndex.Value = 0;
        }

        accData.dateData.everydayIndex.Value = accData.dateData.everydayIndex.Value + 1;

        today = (float)accData.dateData.everydayIndex.Value;

        Debug.Log(today);
        // Assumes a 30-day cycle. Example: day 12 fills the bar to 0.4.
        bar.Value = today / 30;

        int num = 0;

        // Shows one digit object per decimal digit. Two digits are placed at +7 and −7, and one
        // digit is centered. Example: 12 has length 2, so TianShu_Num[0] and [1] are both shown.
        while (num < ((int)today).ToString().Length)
        {
            TianShu_Num[num].SetActive(true);

            if (num > 0)
            {
                TianShu_Num[0].transform.localPosition = new Vector3(7f, 0);
                TianShu_Num[1].transform.localPosition = new Vector3(-7f, 0);
            }
            else
            {
                TianShu_Num[0].transform.localPosition = new Vector3(0, 0);
            }

            num++;
        }

        TianShu_Num2.SetValue((int)today);

        Debug.Log(bar.Value);

    }

    private void SetText(int count) {
        string text = DataManager.Instance.GetString("ST_DAILY_EVENT_000003");
        addReward.text = string.Format(text, count);
    }
    /// <summary>
    /// ShowLoading(true) resets the percent to 0 first, so adding 100 shows exactly 100%.
    /// </summary>
    private void OnNextLevel()
    {
        gameSound.PlayOneShotAudio("Button_04");
        CameraManager.Instance.ShowLoading(true);
        CameraManager.Instance.SetLoadingPercent(100);
        Application.LoadLevel( "MainMenu");
    }

    /// <summary>
    /// SetContents has to run before the box sprites change. The switch uses the day number
    /// captured in Init.
    /// </summary>
    private void OnReceive()
    {
        OnReceive_Button.SetActive(false);
        NextBtn.SetActive(true);

        SetContents();
        switch (index)
        {
            case 3:
                subPopup.myAddDatat(3);
                Box[0].SetSprite("baoxiang1_1");
                break;
            case 8:
                subPopup.myAddDatat(8);
                Box[1].SetSprite("baoxiang2_1");
                break;
            case 12:
                subPopup.myAddDatat(12);
                Box[2].SetSprite("baoxiang3_1");
                break;
            case 20:
                subPopup.myAddDatat(20);
                Box[3].SetSprite("baoxiang4_1");
                break;
            case 30:
                subPopup.myAddDatat(30);
                Box[4].SetSprite("baoxiang5_1");
                break;
        }

        beiguang.SetActive(false);
    }


    /// <summary>
    /// Finds the table row whose Index equals today's day count and stops if that row's GiftState
    /// is false. If no row matches, the local index stays 0, so row 0's rewards are used.
    /// </summary>
    public void SetContents()
    {
		Debug.Log("这里7");
		Debug.Log(ContentActive);
        if (!ContentActive) return;

        int index = 0, j = 0;
        ContentActive = false;

        DataManager data = DataManager.Instance;
        DataTable table = data.dataTable;

        for (j = 0; j < table.st_everydayattend.Count; j++)
        {
            if (data.GetAccountData.dateData.everydayIndex.Value == table.st_everydayattend[j].Index)
            {
                if (table.st_everydayattend[j].GiftState)
                {
                    index = j;
                    break;
                }
                else
                {
                    return;    // 이미 보상을 받은 상태
                }
            }
        }

        int Character = table.st_everydayattend[index].Character;
        int WeaponParts = table.st_everydayattend[index].WeaponParts;

        // A character reward is queued only when FindCharacterFromList returns true, that is, only
        // when the character is already in the list. Weapon parts follow the same rule. Otherwise
        // slot 0 is queued with type 0.
        if (Character != 0)
        {
            if (data.GetAccountData.FindCharacterFromList(Character))
            {
                AddData(1, index, 1, Character);
            }
        }
        else if (table.st_everydayattend[index].WeaponParts != 0)
        {
            if (data.GetAccountData.FindWeaponPartsList(WeaponParts))
            {
                AddData(1, index, 2, WeaponParts);
            }
        }
        else
        {
            AddData(1, index, 0);
        }
		Debug.Log("index..." + index);

        // Queues description slots 1 to 3 of the same row. Slot 0 was handled just above.
        AddData(4, index, 0, 0, 1);


        // Only one reward is taken from the queue and shown here. Any others stay queued.
        if (data.GetGlobalGameData.rewardContentsDataQueue.Count > 0)
        {
            GlobalData.ReceiveContentsData contentsData = data.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
            PopupManager.Instance.OpenPopup("RewardConfirm", 0, null, null, contentsData.iconImgName, contentsData.desc);
        }
    }
    /// <summary>
    /// Queues one reward for each slot j from n4 up to n0−1 of row n1, passing n2 and n3 through
    /// unchanged. Example: AddData(4, r, 0, 0, 1) queues slots 1, 2 and 3. The text appends
    /// subPopup.Cnt for day count minus one.
    /// </summary>
    private void AddData(int n0, int n1, int n2 = 0, int n3 = 0, int n4 = 0)
    {
        DataManager data = DataManager.Instance;
        DataTable table = data.dataTable;

        string iconImgName = null;
        string desc = null;
        int dayCount = (int)data.GetAccountData.dateData.everydayIndex.Value - 1;

        for (int j = n4; j < n0; j++)
        {
            iconImgName = table.st_everydayattend[n1].IconName[j];
            desc = data.GetString(table.st_everydayattend[n1].Description[j]);

            data.GetGlobalGameData.SetRewardContentsData(iconImgName, desc + subPopup.Cnt(dayCount, iconImgName), n2, n3);
        }
    }

    /// <summary>
    /// Moves the glow to the current milestone box and marks every earlier box with its g1–g4
    /// sprite. Example: day 20 glows at beiguangPos[3] and marks boxes 0–2.
    /// </summary>
    private void Showbeiguang()
    {
        switch (index)
        {
            case 3:
                beiguang.transform.localPosition = beiguangPos[0];
                beiguang.SetActive(true);
                break;
            case 8:
                beiguang.transform.localPosition = beiguangPos[1];
                beiguang.SetActive(true);
                Box[0].SetSprite("g1");
                break;
            case 12:
                beiguang.transform.localPosition = beiguangPos[2];
                beiguang.SetActive(true);
                Box[0].SetSprite("g1");
                Box[1].SetSprite("g2");
                break;
            case 20:
                beiguang.transform.localPosition = beiguangPos[3];
                beiguang.SetActive(true);
                Box[0].SetSprite("g1");
                Box[1].SetSprite("g2");
                Box[2].SetSprite("g3");
                break;
            case 30:
                beiguang.transform.localPosition = beiguangPos[4];
                beiguang.SetActive(true);
                Box[0].SetSprite("g1");
                Box[1].SetSprite("g2");
                Box[2].SetSprite("g3");
                Box[3].SetSprite("g4");
                break;
        }
    }
}
