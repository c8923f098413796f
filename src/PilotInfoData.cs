/*
 * Gathers one pilot's child sprites into a Data holder and, during Init, grants the pilot to the
 * account once the cleared stage reaches its target. Init expects children named "Pilot", with at
 * least three children for head, body and hip, and "Key". GetEyeSpriteAnim depends on Init having
 * set pilotTrans.
 */
using UnityEngine;

public class PilotInfoData : MonoBehaviour
{
    private Transform pilotTrans;

    public int pilotIndex;
    public int stageClearTargetindex;
    public Data data;

    public Data GetData
    {
        get { return data; }
    }

    private void Start()
    {
    }

    public void Init()
    {
        if (data == null)
        {
            data = new Data();
        }

        pilotTrans = transform.FindChild("Pilot");

        // Children are read by position: 0 is head, 1 is body and 2 is hip.
        data.head = pilotTrans.GetChild(0).GetComponentsInChildren<tk2dSprite>();
        data.body = pilotTrans.GetChild(1).GetComponentsInChildren<tk2dSprite>();
        data.hip = pilotTrans.GetChild(2).GetComponentsInChildren<tk2dSprite>();

        Transform key = transform.FindChild("Key");
        data.key = key.gameObject;

        // Only the key's first child receives the localized text.
        if (key.childCount > 0)
        {
            tk2dTextMesh keytextMesh = key.GetChild(0).GetComponent<tk2dTextMesh>();
            var text = DataManager.Instance.GetString("ST_CHARACTERS_LEVEL_SHOP_000002");
            keytextMesh.text = text;
        }

        StageClearBuyPilot();
    }

    public tk2dSpriteAnimator GetEyeSpriteAnim()
    {
        Transform head = pilotTrans.FindChild("Head");
        tk2dSpriteAnimator eye = head.GetComponentInChildren<tk2dSpriteAnimator>();
        return eye;
    }

    void StageClearBuyPilot()
    {
        // A target of 0 disables the unlock; otherwise a clearStageIndex at or above the target
        // adds pilotIndex on every Init call.
        if (stageClearTargetindex != 0)
        {
            int stagecount = (int) DataManager.Instance.GetAccountData.clearStageIndex.Value;
            if (stageClearTargetindex <= stagecount)
            {
                DataManager.Instance.GetAccountData.AddCharacterList(pilotIndex);
            }
        }
    }

    public class Data
    {
        public GameObject key;
        public tk2dSprite[] head;
        public tk2dSprite[] body;
        public tk2dSprite[] hip;
    }
}
