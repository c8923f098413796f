/*
 * The pilot slot view of the lobby's lower view. Touching the pilot on show
 * (UITouchSlide.OnCharacterInfoPopup) opens the store cover with that pilot's information.
 */
using UnityEngine;

public class LowerSlotView : MonoBehaviour
{
	public void CharacterInfoView()
	{
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		PopupManager.Instance.OpenPopup("StoreCover", 0, null, null, StoreCoverPopup.POPUPTYPE.CHARACTER);
	}
}
