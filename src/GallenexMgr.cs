/*
 * Bridges Unity to an Android-side class for purchases, exit handling, channel name and music
 * state, and hands payment outcomes back through one stored callback. Pay records the charged
 * amount and the callback, then sends the order. OnSuccess and OnFail take a JSON payload, parse
 * it and invoke that callback. OnSuccess also adds the stored amount to the account's running
 * purchase total and sets a saved flag once the total reaches 3000. Instance is assigned in Awake
 * and cleared in OnDestroy, so it is null before Awake and after destruction.
 */
using System;
using LitJson;
using UnityEngine;

public class GallenexMgr : MonoBehaviour
{
	/// <summary>
	/// Receives the payment outcome plus the SSID and PBID strings copied from the result JSON.
	/// </summary>
	public delegate void OnReceiverHandler(bool success, string ssid, string pbid);

	/// <summary>
	/// LitJson fills these fields by matching JSON keys to field names; Code is parsed but not read
	/// in this class.
	/// </summary>
	private class PayResult
	{
		public int Code;

		public string SSID;

		public string PBID;
	}

	/// <summary>
	/// Only the most recent Pay callback is kept, so a second Pay before a result arrives replaces
	/// the first caller's callback.
	/// </summary>
	private GallenexMgr.OnReceiverHandler onReciver;

	private bool mExitAndroid;

	public AndroidJavaClass instance_JClass;

	public AndroidJavaObject instance_JObject;

	/// <summary>
	/// Charged amount from the last Pay, added to the purchase total in OnSuccess; each Pay
	/// overwrites it.
	/// </summary>
	private uint price;

	public static GallenexMgr Instance
	{
		get;
		set;
	}

	private void Awake()
	{
		GallenexMgr.Instance = this;
		bool flag = DataManager.Instance == null;
	}

	private void OnDestroy()
	{
		GallenexMgr.Instance = null;
	}

	/// <summary>
	/// True only when the Java side returns exactly the string "true"; any other text, including
	/// null, gives false.
	/// </summary>
	public bool IsInitialize()
	{
		return this.instance_JClass.CallStatic<string>("IsInit", new object[0]) == "true";
	}

	public void Pay(string propId, string chargeCash, string currencyType, string propName, string propCount, string propDes, string ExtendParams, GallenexMgr.OnReceiverHandler reciver)
	{
		// Convert.ToUInt32 throws for non-numeric text, negatives or values above uint.MaxValue,
		// before the callback is stored; a null string yields 0.
		this.price = Convert.ToUInt32(chargeCash);
		this.onReciver = reciver;
		// Goes through the private CallStatic below, which forwards only the first element,
		// propId, to SDKControl.
		this.CallStatic("Order", new object[]
		{
			propId,
			chargeCash,
			currencyType,
			propName,
			propCount,
			propDes,
			ExtendParams
		});
		bool flag = this.onReciver == null;
		if (flag)
		{
			Debug.Log("Pay onReciver == null");
		}
		else
		{
			Debug.Log("Pay onReciver != null");
		}
	}

	/// <summary>
	/// The Android exit is used only when mExitAndroid is true; otherwise the default end-game
	/// popup opens with PopupManager.OnQuitGame as its confirm action and no cancel action.
	/// </summary>
	public void OnExit()
	{
		Debug.Log("是否调用安卓的退出。。" + this.mExitAndroid);
		bool flag = this.mExitAndroid;
		if (flag)
		{
			this.instance_JClass.CallStatic("ExitGame", new object[0]);
		}
		else
		{
			Action ok = new Action(PopupManager.Instance.OnQuitGame);
			PopupManager.Instance.OpenPopup("Default", 0, ok, null, new object[]
			{
				"ST_POP_ENDGAME_TITLE",
				"ST_POP_ENDGAME_NOTE"
			});
		}
	}

	public void OtherGame()
	{
		this.instance_JClass.CallStatic("OtherGame", new object[0]);
	}

	public string GetChannelName()
	{
		return this.instance_JClass.CallStatic<string>("getChannelName", new object[0]);
	}

	/// <summary>
	/// Falls back to true when the Java class has not been assigned.
	/// </summary>
	public bool GetMusicState()
	{
		bool flag = this.instance_JClass != null;
		bool result;
		if (flag)
		{
			result = this.instance_JClass.CallStatic<bool>("GetMusicState", new object[0]);
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Always sends "pay" to SDKControl with arg[0] followed by an empty string; arg needs at least
	/// one element or IndexOutOfRangeException is thrown.
	/// </summary>
	private void CallStatic(string method, params object[] arg)
	{
		SDKControl.CallStatic("pay", new object[]
		{
			arg[0],
			string.Empty
		});
	}

	/// <summary>
	/// The JSON is parsed before the callback check, so malformed JSON throws from LitJson and the
	/// callback is not invoked.
	/// </summary>
	public void OnFail(string json)
	{
		Debug.Log("OnFail" + json);
		GallenexMgr.PayResult payResult = JsonMapper.ToObject<GallenexMgr.PayResult>(json);
		bool flag = this.onReciver != null;
		if (flag)
		{
			this.onReciver(false, payResult.SSID, payResult.PBID);
		}
		else
		{
			Debug.Log("onReciver == null");
		}
	}

	public void OnSuccess(string json)
	{
		Debug.Log("OnSuccess" + json);
		DataManager instance = DataManager.Instance;
		GallenexMgr.PayResult payResult = JsonMapper.ToObject<GallenexMgr.PayResult>(json);
		// Unsigned running total across purchases; for example 2500 already spent plus a price of
		// 600 gives 3100, which passes the 3000 check below.
		instance.GetAccountData.myPurchase.Value += this.price;
		// The lock update and threshold check run only while newStageBuyState is still false;
		// after it turns true both are skipped.
		bool flag = !instance.GetAccountData.newStageBuyState;
		if (flag)
		{
			bool flag2 = MainMenuScene.Instance != null;
			if (flag2)
			{
				// Refreshes the stage lock only when the main menu scene instance exists.
				MainMenuScene.Instance.stageStepManager.stageStep.LockUpdate();
			}
			bool flag3 = instance.GetAccountData.myPurchase.Value >= 3000u;
			if (flag3)
			{
				instance.GetAccountData.newStageBuyState = true;
				// Saving happens only when the threshold is first crossed; this method does not
				// save the updated total otherwise.
				instance.SaveToPlayerPrefabs();
			}
		}
		bool flag4 = this.onReciver != null;
		if (flag4)
		{
			this.onReciver(true, payResult.SSID, payResult.PBID);
		}
		else
		{
			Debug.Log("onReciver == null");
		}
	}

	/// <summary>
	/// Joins arguments with "-": ("a", 5, "b") gives "a-5-b", and an empty array gives an empty
	/// string; a null first element throws on ToString.
	/// </summary>
	private string argToString(params object[] arg)
	{
		bool flag = arg.Length <= 0;
		string result;
		if (flag)
		{
			result = string.Empty;
		}
		else
		{
			string text = arg[0].ToString();
			for (int i = 1; i < arg.Length; i++)
			{
				text = text + "-" + arg[i];
			}
			result = text;
		}
		return result;
	}

	/// <summary>
	/// Codes not listed, such as -1 or 1 through 9, fall to the default text; codes 12 and 22
	/// return the same message.
	/// </summary>
	public string GetErrorMessage(int code)
	{
		string result;
		switch (code)
		{
		case -5:
			result = "인터넷 없음";
			break;
		case -4:
			result = "지불 실패, 오류 불확정";
			break;
		case -3:
			result = "제3자 등록 검증 리턴 실패";
			break;
		case -2:
			result = "SDK네트워크URL오류있음";
			break;
		case 0:
			result = "초기화 실패";
			break;
		case 10:
			result = "등록 오류 있음, 오류 불확정";
			break;
		case 11:
			result = "등록 취소";
			break;
		case 12:
			result = "등록데이터 오류 있음, 아이디 혹은 비밀번호가 블랭크 임.";
			break;
		case 13:
			result = "등록 검증 실패";
			break;
		case 14:
			result = "등록 검증 파라미터 오류 있음";
			break;
		case 15:
			result = "시스템 사용자이름 취득 오류 있음";
			break;
		case 16:
			result = "스탠드 얼론 등록 실패";
			break;
		case 20:
			result = "등록 실패, 오류 불확정";
			break;
		case 21:
			result = "등록 실패, 검증 오류 있음";
			break;
		case 22:
			result = "등록데이터 오류 있음, 아이디 혹은 비밀번호가 블랭크 임.";
			break;
		case 30:
			result = "비밀번호 수정 오류 있음";
			break;
		case 31:
			result = "비밀번호 수정 오류 있음, 사용자 ID 혹은비밀번호가null이거나포맷오류있음.";
			break;
		case 32:
			result = "비밀번호 수정 오류 있음, 파라미터 오류 있음.";
			break;
		case 33:
			result = "비밀번호 되찾기 오류 있음, 파라미터 오류 있음.";
			break;
		case 40:
			result = "사용자정보 바인딩 오류 있음";
			break;
		case 41:
			result = "사용자정보 바인딩 오류 있음, 검증 오류 있음";
			break;
		case 42:
			result = "사용자정보 바인딩 오류 있음, 파라미터 오류 있음";
			break;
		case 43:
			result = "인터페이스가 필요한 파라미터 전달이 블랭크 이거나 혹은 포맷이 불정확.";
			break;
		case 100:
			result = "지불 유관 파라미터 오류 있음";
			break;
		case 101:
			result = "지불 성공";
			break;
		case 102:
			result = "지불 실패";
			break;
		case 103:
			result = "지불 취소";
			break;
		case 104:
			result = "주문 성공";
			break;
		case 105:
			result = "주문 실패";
			break;
		case 106:
			result = "지불협약 분석 실패";
			break;
		case 107:
			result = "현재 지불방식 사용할 수 없음";
			break;
		case 300:
			result = "홈페이지 지불webview페이지 오류 있음";
			break;
		default:
			result = "오류 불확정";
			break;
		}
		return result;
	}
}
