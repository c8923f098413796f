/*
 * Buttons on the title support menu: exit, support popup, other-game link and daily attendance
 * popup. Each plays the button sound first. The other-game object is shown only for market code
 * DX.
 */
using UnityEngine;

public class SupportMenu : MonoBehaviour {
	
	public GameObject otherGameObj;
	
	
	public void Init()
	{
		DataManager.MarketCode marketCode = DataManager.Instance.GetMarketCode();

		if(marketCode == DataManager.MarketCode.DX)
		{
			otherGameObj.SetActive(true);
		}
		else 
		{
			otherGameObj.SetActive(false);	
		}
	}

	void Start () {
		Init();
	}


	/// <summary>
	/// Exits through PayControl only when an instance exists.
	/// </summary>
	void OnExit()
	{
		TitleScene.Instance.titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
		if(PayControl.Instance != null)
		{
			PayControl.Instance.OnExit();
		}
	}

	void OnSupportPopup()
	{
		TitleScene.Instance.titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
		GameObject obj = PopupManager.Instance.OpenPopup("Support" , 0);
		Vector3 pos = obj.transform.localPosition;
		// The support popup is moved to a local y of 60, keeping its x and z.
		obj.transform.localPosition = new Vector3( pos.x , 60f , pos.z);
	}

	void OnOtherGame()
	{
		TitleScene.Instance.titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
		PayControl.Instance.OtherGame();
		Debug.Log(" 点击");
	}

	public void OnEveryDayAttendPopup()
	{
		TitleScene.Instance.titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
		
		PopupManager.Instance.OpenPopup("EveryDayAttend" , 0);
	}
}
