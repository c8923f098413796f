/*
 * Keeps an upgrade level for a unit part and writes it to the unit Animator's "Upgrade" integer,
 * but only while this object is active. Create stores the level and hides the object, and
 * SetTransform later replays the stored level once it is shown.
 */
using UnityEngine;

public class UnitUpgradeParts : MonoBehaviour {

    public Animator unitObj;

    private int level;

    public UnitUpgradeParts()
    {
      
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

	public void Create (int lev) {
        level = lev;

        Show(false);
    }
	
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void TransForm ( int lev  )
    {
        if ( unitObj == null )
        {
            return;
        }

        //このクラスが非表示なら遷移しない
        level = lev;
        // The level was already saved above, so a hidden part still keeps it for SetTransform to
        // apply later.
        if (!gameObject.activeSelf)
        {
            return;
        }

        unitObj.SetInteger("Upgrade",lev);
    }

    public void SetTransform()
    {
        if (unitObj == null)
        {
            return;
        }
        //このクラスが非表示なら遷移しない
        if (!gameObject.activeSelf)
        {
            return;
        }
        unitObj.SetInteger("Upgrade", level);
    }
}
