/*
 * Builds one day cell of the daily attendance board. Create reads the table row for the cell and
 * the account's current attendance index, then picks the event (gift) layout or the normal
 * numbered layout. Each layout shows different sprites for past, current and future days. Touching
 * the cell passes the row's day index back through the handler given to Create. Create must run
 * before OnSubPopupOpen, because compareDay and onHandler are set only there.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class AttendDayItem : MonoBehaviour
{
    public delegate void OnHandler(int index);

    [System.Serializable]
    public class Item
    {
        public tk2dSprite normalDay;

        public tk2dSprite doubleNum1;
        public tk2dSprite doubleNum2;
        public tk2dSprite singleNum;

        public tk2dSprite eventDay;
        public tk2dSprite currentDay;
        public tk2dSprite treasure;
    }
    
    public Item item;
    
    /// <summary>
    /// Day index taken from this cell's table row; it is compared with today to choose the past,
    /// current or future sprites.
    /// </summary>
    private int compareDay = 0;
    /// <summary>
    /// The account's current attendance index; a cell whose compareDay is below it counts as
    /// already passed.
    /// </summary>
    private int today = 0;

    OnHandler onHandler = null;

    public void Create(int index, OnHandler handler)
    {
        onHandler = handler;

        DataTable dataTable = DataManager.Instance.dataTable;
        AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;

        // The list position chooses the row, but the row's own Index field is what gets compared
        // and shown, so the two values need not match.
        compareDay = dataTable.st_everydayattend[index].Index;
        today = (int)account.dateData.everydayIndex.Value;
        
        // Rows flagged GiftState get the treasure-box layout instead of the plain numbered one.
        if (dataTable.st_everydayattend[index].GiftState)
        {
            EventItem();
        }
        else
        {
            NormalItem();
        }
    }

    void NormalItem()
    {
        item.normalDay.gameObject.SetActive(true);
        item.eventDay.gameObject.SetActive(false);
        
        // The current day plays the animator and an earlier day switches to the passed sprite; a
        // later day keeps the prefab's default sprite.
        if (today == compareDay)
        {
            item.normalDay.GetComponent<tk2dSpriteAnimator>().Play();
        }
        else if (today > compareDay)
        {
            item.normalDay.SetSprite("Small_02");
        }

        // Digits come from sprites named d0 to d9. Example: day 7 shows the single sprite "d7";
        // day 23 shows "d2" and then "d" + 23 % 10, which is "d3".
        if (compareDay < 10)
        {
            item.singleNum.gameObject.SetActive(true);
            item.doubleNum1.gameObject.SetActive(false);
            item.doubleNum2.gameObject.SetActive(false);

            item.singleNum.SetSprite("d" + compareDay);
        }
        else
        {
            item.singleNum.gameObject.SetActive(false);
            item.doubleNum1.gameObject.SetActive(true);
            item.doubleNum2.gameObject.SetActive(true);
            
            // The tens sprite is d1 below 20 and d2 otherwise, so this branch spells days 10
            // through 29.
            if (compareDay< 20)
            {
                item.doubleNum1.SetSprite("d1");
            }
            else
            {
                item.doubleNum1.SetSprite("d2");
            }
            item.doubleNum2.SetSprite("d" + compareDay % 10);    
        }
    }

    void EventItem()
    {
        item.normalDay.gameObject.SetActive(false);
        item.eventDay.gameObject.SetActive(true);
        
        // Both current and past event days show the opened box. Only the current day animates, and
        // a past day swaps to the Bg_02 background.
        if (today == compareDay)
        {
            item.treasure.SetSprite("TreasureBox_Open");
            item.eventDay.GetComponent<tk2dSpriteAnimator>().Play();
        }
        else if (today > compareDay)
        {
            item.treasure.SetSprite("TreasureBox_Open");
            item.eventDay.SetSprite("Bg_02");
        }
        else
        {
            item.treasure.SetSprite("TreasureBox_Normal");
        }
        
        // These four day indices shrink the whole cell to 70% scale; every other event day keeps
        // its prefab scale.
        if (compareDay == 3 || compareDay == 10 || compareDay == 17 || compareDay == 24)
        {
            this.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }

        // Event cells show their day as one sprite named Day plus the index, for example Day10,
        // rather than as digit sprites.
        item.currentDay.SetSprite("Day" + compareDay);
    }

    // 터치하면 팝업창 뜸
    void OnSubPopupOpen()
    {
        Debug.Log("点击2");
        // Reports the row's day index, not the list position that was given to Create.
        if (onHandler != null)
        {
            onHandler(compareDay);
        }
    }
}
