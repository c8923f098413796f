/*
 * Leaderboard panel. Start logs in, and the login callback requests the rank list. The response
 * fills myInfo with the top three entries plus the after26 entries, and myInfo2 with all first30
 * entries. RankingItemInfo instantiates one row per entry under Scroll, with a button inserted
 * after the third row. mfirst30 rebuilds the list from myInfo2 without that button, and OnEnable
 * rebuilds it after the first start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ranking : MonoBehaviour
{
    public static Ranking instance;
    public GameObject Scroll;
    public GameObject RankingItem;

    /// <summary>
    /// Top three entries followed by the entries around the player.
    /// </summary>
    public List<NetData.ScoreData> myInfo = new List<NetData.ScoreData>();
    /// <summary>
    /// The full first30 list, used by mfirst30.
    /// </summary>
    public List<NetData.ScoreData> myInfo2 = new List<NetData.ScoreData>();
    private int MyRank;
    private int aa;
    private int Rank;
    private string Name;
    private int Score;
    private int after26;
    private int first30;
    private tk2dUIScrollableArea ScrollableArea;
    public GameObject First30_Btn;
    public GameObject bbbbb;
    /// <summary>
    /// While true, rows from index 3 onward move down one slot to leave room for the button.
    /// </summary>
    bool HaveFirst30_Btn = true;
    Vector3 Vector3s;
    /// <summary>
    /// OnEnable runs before Start on the first activation, so this flag stops a rebuild before the
    /// login has happened.
    /// </summary>
    bool started;

    private void OnEnable()
    {
        myInfo.Clear();
        myInfo2.Clear();
        HaveFirst30_Btn = true;
        if (started)
        {
            // Destroy is deferred to the end of the frame, so childCount stays stable while this
            // loop runs.
            for (int i = 0; i < Scroll.transform.childCount; i++)
            {
                Destroy(Scroll.transform.GetChild(i).gameObject);
            }
            mRanking();
        }
    }

    void Awake()
    {
        instance = this;
        ScrollableArea = Scroll.transform.parent.GetComponent<tk2dUIScrollableArea>();
    }
    void Start()
    {
        Debug.Log("uid.." + NetData.UserData.uid);

        started = true;
        mLogin();
    }
    void Update()
    {
    }

    void mOnExit()
    {
        Debug.Log("点击退出。。。");
        this.gameObject.SetActive(false);
    }
    void mLogin()
    {
        var wp = new NetData.WaitPacket();
        wp.opt = NetData.OptCode.login;
        wp.iData = NetData.iDataExtensible.CreateByClassName(NetData.OptData.OptC_S[NetData.OptCode.login]);

        ((NetData.LoginC_S)wp.iData).uname = "test89";
        ((NetData.LoginC_S)wp.iData).did = "test89";

        wp.cb = (result, iData) =>
        {
            NetData.UserData.uid = ((NetData.LoginS_C)iData).uid;
            Debug.Log("登录。。。" + result + "：" + iData);
            mRanking();
        };

        NetPlugin.Instance.SendPacket(wp, 3f);
    }
    void mRanking()
    {
        var wp = new NetData.WaitPacket();
        wp.opt = NetData.OptCode.gsi;
        wp.iData = NetData.iDataExtensible.CreateByClassName(NetData.OptData.OptC_S[NetData.OptCode.gsi]);
        wp.cb = (result, iData) =>
        {
            Debug.Log("排行。。。" + result + "：" + iData);
            // The player's rank is taken from the first after26 entry. after26 must be non-empty
            // and first30 must hold at least three entries.
            MyRank = ((NetData.QueryRankListS_C)wp.iData).after26[0].rank;
            after26 = ((NetData.QueryRankListS_C)wp.iData).after26.Length;
            first30 = ((NetData.QueryRankListS_C)wp.iData).first30.Length;
            for (int i = 0; i < first30; i++)
            {
                myInfo2.Add(((NetData.QueryRankListS_C)wp.iData).first30[i]);
            }

            for (int i = 0; i < 3; i++)
            {
                myInfo.Add(((NetData.QueryRankListS_C)wp.iData).first30[i]);
            }
            for (int i = 0; i < after26; i++)
            {
                myInfo.Add(((NetData.QueryRankListS_C)wp.iData).after26[i]);
            }
            Debug.Log("列表里面的数量。。。。" + myInfo.Count);
            for (int i = 0; i < myInfo.Count; i++)
            {
                Rank = myInfo[i].rank;
                Name = myInfo[i].name;
                Score = myInfo[i].score;
                RankingItemInfo(i, Rank, Name, Score);
            }

            // Each row adds 35 to the content length, so 10 rows give 350; from 28 rows on, the
            // length is fixed at 1650.
            if (myInfo.Count >= 28)
            {
                ScrollableArea.ContentLength = 1650;
                Debug.Log("进到这里11");
            }
            else
            {
                ScrollableArea.ContentLength = myInfo.Count * 35;
                Debug.Log("进到这里22");
            }
        };

        NetPlugin.Instance.SendPacket(wp, 3f);

    }
    /// <summary>
    /// Rows are spaced 70 units apart. With the button, it takes slot 3 at -210 and row 3 moves to
    /// -280.
    /// </summary>
    void RankingItemInfo(int i, int rank, string name, int score)
    {
        GameObject item = Instantiate(this.RankingItem) as GameObject;
        item.transform.SetParent(this.Scroll.transform);
        if (i == 3&&HaveFirst30_Btn)
        {
            GameObject button = Instantiate(First30_Btn) as GameObject;
            button.transform.SetParent(this.Scroll.transform);
            button.transform.localPosition = new Vector3(0, -70*(i), -2);
            // The button's click message goes to this object.
            button.transform.gameObject.GetComponent<tk2dUIItem>().sendMessageTarget = this.gameObject;
        }
        if (HaveFirst30_Btn)
        {
            if (i <= 2)
            {
                item.transform.localPosition = new Vector3(0, -70 * (i), -2);
            }
            else
            {
                item.transform.localPosition = new Vector3(0, -70 * (i + 1), -2);
            }
        }
        else
        {
            item.transform.localPosition = new Vector3(0, -70 * (i), -2);
        }
        item.name = rank.ToString();
        item.transform.Find("Rank").GetComponent<tk2dTextMesh>().text = rank.ToString();
        item.transform.Find("Name").GetComponent<tk2dTextMesh>().text = name.ToString();
        item.transform.Find("Score").GetComponent<tk2dTextMesh>().text = score.ToString();
        // Highlights the row whose rank matches the player's.
        if (MyRank == rank)
        {
            item.transform.Find("mybg").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Uploads a score, then rebuilds the ranking from the server in its callback.
    /// </summary>
    void mScore()
    {
        var wp = new NetData.WaitPacket();
        wp.opt = NetData.OptCode.uus;
        wp.iData = NetData.iDataExtensible.CreateByClassName(NetData.OptData.OptC_S[NetData.OptCode.uus]);

        ((NetData.UploadRankListScoreC_S)wp.iData).score = 0001;

        wp.cb = (result, iData) =>
        {
            Debug.Log("分数。。。" + result + "：" + iData);
            mRanking();
        };

        NetPlugin.Instance.SendPacket(wp, 3f);

    }

    public void mfirst30()
    {
        // Cleared first so that rows are placed without the gap and no button is added again.
        HaveFirst30_Btn = false;
        Debug.Log("点击");
        for (int i = 0; i < Scroll.transform.childCount;i++ )
        {
            Destroy(Scroll.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < myInfo2.Count; i++)
        {
            Rank = myInfo2[i].rank;
            Name = myInfo2[i].name;
            Score = myInfo2[i].score;
            RankingItemInfo(i, Rank, Name, Score);
        }
        if (myInfo2.Count >= 28)
        {
            ScrollableArea.ContentLength = 1650;
        }
        else
        {
            ScrollableArea.ContentLength = myInfo2.Count * 35;
        }
    }

}
