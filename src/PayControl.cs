/*
 * Bridges Unity to an Android-side utility class and creates itself on first access. The Instance
 * getter adds this component to a new GameObject, and Awake then sets s_Instance, calls mLogin,
 * registers this object's name with the Java side, and saves the exit flag. Pay picks the Java
 * order path or SDKControl according to the build channel. PayListener parses the result JSON and
 * passes its Result flag to the stored callback. OnExit either goes through a gift popup to the
 * Java exit or opens the in-game quit popup.
 */
using System;
using LitJson;
using UnityEngine;

public class PayControl : MonoBehaviour
{
	public delegate void OnReceiverHandler(bool success, string ssid, string pbid);

	/// <summary>
	/// Result, not Code, decides the success flag passed to the callback in PayListener.
	/// </summary>
	private class PayResult
	{
		public int Code;

		public bool Result;

		public string SSID;

		public string PBID;
	}

	private PayControl.OnReceiverHandler onReciver;

	public AndroidJavaClass instance_JClass;

	public AndroidJavaObject instance_JObject;

	private static PayControl s_Instance;

	private bool mExitAndroid;

	public static PayControl Instance
	{
		// AddComponent on an active GameObject runs Awake at once, which assigns s_Instance before
		// it is returned.
		get
		{
			bool flag = PayControl.s_Instance == null;
			if (flag)
			{
				GameObject gameObject = new GameObject("PayControl");
				gameObject.AddComponent<PayControl>();
			}
			return PayControl.s_Instance;
		}
	}

	private void Awake()
	{
		PayControl.s_Instance = this;
		DataManager instance = DataManager.Instance;
		this.instance_JClass = new AndroidJavaClass("com.unity.util.AndroidUtil");
		this.instance_JClass.CallStatic("mLogin", new object[0]);
		Debug.Log("登陆。。。。");
		// Passes this GameObject's name, which is "PayControl" when created through Instance.
		this.instance_JObject = this.instance_JClass.CallStatic<AndroidJavaObject>("Instance", new object[]
		{
			base.gameObject.name
		});
		// Only the exact string "true" enables the Android exit path; the value is saved, then
		// cached in mExitAndroid for OnExit.
		instance.GetAccountData.ExitAndroid = (this.instance_JClass.CallStatic<string>("ExitOther", new object[0]) == "true");
		DataManager.Instance.SaveToPlayerPrefabs();
		this.mExitAndroid = DataManager.Instance.GetAccountData.ExitAndroid;
	}

	private void OnDestroy()
	{
		PayControl.s_Instance = null;
	}

	private void Start()
	{
	}

	public void Pay(string propId, string chargeCash, string currencyType, string propName, string propCount, string propDes, string ExtendParams, PayControl.OnReceiverHandler reciver)
	{
		this.onReciver = reciver;
		// Channel None and the other named channel send only propId to Java Order; every other
		// channel sends propId and an empty string to SDKControl "pay". The remaining arguments
		// are unused.
		bool flag = CompileConfig.Instance.BuildChannel == Channel.None || CompileConfig.Instance.BuildChannel == Channel.小米渠道;
		if (flag)
		{
			this.instance_JClass.CallStatic("Order", new object[]
			{
				propId
			});
		}
		else
		{
			SDKControl.CallStatic("pay", new object[]
			{
				propId,
				string.Empty
			});
		}
	}

	/// <summary>
	/// Parsing precedes the callback check, so invalid JSON throws; the callback is not cleared
	/// afterwards, so a repeated result calls it again.
	/// </summary>
	public void PayListener(string json)
	{
		PayControl.PayResult payResult = JsonMapper.ToObject<PayControl.PayResult>(json);
		bool flag = this.onReciver != null;
		if (flag)
		{
			Debugger.Log("onReciver," + json);
			this.onReciver(payResult.Result, payResult.SSID, payResult.PBID);
		}
		else
		{
			Debugger.Log("onReciver == null");
		}
	}

	private void Update()
	{
	}

	public void OnExit()
	{
		Debugger.Log("是否调用安卓的退出。。" + this.mExitAndroid);
		bool flag = this.mExitAndroid;
		if (flag)
		{
			DataManager instance = DataManager.Instance;
			// Both callbacks end in ExitGame, so the game exits whichever one runs; the save below
			// runs as soon as StarGiftBab returns.
			instance.StarGiftBab(31, false, delegate
			{
				this.instance_JClass.CallStatic("ExitGame", new object[0]);
				Debug.Log("弹礼包");
			}, delegate
			{
				this.instance_JClass.CallStatic("ExitGame", new object[0]);
				Debug.Log("弹礼包");
			});
			instance.SaveToPlayerPrefabs();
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

	public bool GetMusicState()
	{
		bool flag = this.instance_JClass != null;
		// Returns true without a Java class; otherwise true only when Java returns "true".
		return !flag || this.instance_JClass.CallStatic<string>("GetMusicState", new object[0]) == "true";
	}
}
