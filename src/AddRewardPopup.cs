/*
 * Fills a reward notice with localized texts and a count, and keeps the callback it was given. The
 * three labels are set only when DataManager exists; the count label is always set.
 */
using UnityEngine;

public class AddRewardPopup : MonoBehaviour
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh ok;
    public tk2dTextMesh mainText;
    public tk2dTextMesh cntText;
    public GameObject back;

    public System.Action onOpenAction;

    private int addCount = 0;

    private DataManager dataManagerInstance;

    public void Init(int cnt, System.Action action)
    {
        dataManagerInstance = DataManager.Instance;

        onOpenAction = action;
        if(dataManagerInstance != null) {
            titleText.text = dataManagerInstance.GetString("ST_DAILY_EVENT_000005");
            ok.text = dataManagerInstance.GetString("ST_PURCHASE_JEWEL_000003");
            mainText.text = dataManagerInstance.GetString("ST_DAILY_EVENT_000006");
        }
        cntText.text = cnt.ToString();
        addCount = cnt;
    }

    private void OnClose() {
    }
}
