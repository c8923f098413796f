/*
 * Row component for one ranking entry. It sets the rank, name and score labels and shows the mybg
 * highlight only when the rank equals the player's rank.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingItem : MonoBehaviour
{
    public tk2dTextMesh Rank;
    public tk2dTextMesh Name;
    public tk2dTextMesh Score;
    public GameObject mybg;

    List<NetData.ScoreData> myInfo = new List<NetData.ScoreData>();
    

    private void OnEnable()
    {
        myInfo.Clear();
    }
    public void RankingItemInfo(int rank, string name, int score,int MyRank)
    {
        Rank.text = rank.ToString();
        Name.text = name;
        Score.text = score.ToString();
        if (MyRank == rank)
        {
            mybg.SetActive(true);
        }
        else
        {
            mybg.SetActive(false);
        }
    }
}
