/*
 * Toggles an info popup. Its title and property texts are fetched, sized to each mesh's font size,
 * only when the popup becomes visible.
 */
using UnityEngine;

public class UpgradeInformation : MonoBehaviour
{
	public GameObject popup;
	public TextMesh titleText;
	public TextMesh propertyText;
	
	private void OnPopup()
	{
		popup.SetActive(!popup.activeSelf);
        
        if(popup.activeSelf == true) {
            titleText.text = DataManager.Instance.GetString(eStringTable.ST_PIOLOT_UPGRADE_000011, titleText.fontSize);
            propertyText.text = DataManager.Instance.GetString(eStringTable.ST_PIOLOT_UPGRADE_000012, propertyText.fontSize);
        }
	}
}
