/*
 * The line effect that StageStepManager plays ("Start") from the stage button the player chose.
 * Its animation ends with OnLineEffectEnd (an animation event): the effect hides and the item shop
 * opens for the chosen stage (InGameData.stageSelectIndex), where the game is started.
 */
using UnityEngine;

public class LineEffect : MonoBehaviour
{
	public Animator animset;

	void OnLineEffectEnd()
	{
		gameObject.SetActive(false);

		GameObject popup = PopupManager.Instance.OpenPopup("ItemShop", 0, null, null,
			"ST_LAUNCH_READY_SCENE_000006", "ST_LAUNCH_READY_SCENE_000001");
		popup.GetComponent<ItemControl>().ShowSprite(true);
	}
}
