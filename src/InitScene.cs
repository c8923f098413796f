/*
 * Runs at boot. Start first requests TitleScene, then applies an optional expiry check, caps the
 * screen width at 720 and sets 60 fps. After 0.2 s it initialises the persistent DataManager and
 * copies the music setting into both sound flags. Update sends the Escape key to PayControl's exit
 * whenever the loading object is inactive.
 */
using UnityEngine;
using System.Collections;
using System;

public class InitScene : MonoBehaviour {
	
	public Splash[] splash;
	public float splashTime = 1f;
	public bool initFinish = true;
	public DataManager dataManager;
	public Camera camera;
	public GameObject splashCamera;
	public GameObject mybralevan;
	
	[Serializable]
	public class TimeLimitState{
		public bool timeLimit;
		public int year;
		public int month;
		public int day;
	}
	public TimeLimitState timeLimitState;
	
	
	[Serializable]
	public class Splash {
		public SpriteRenderer[] splash;
	}

	IEnumerator Start () {

		NextScene();
		initFinish = true;
		Time.timeScale = 1;
		

	
		initFinish = true;
		splashCamera.gameObject.SetActive(false);
		
		// limitTime is midnight at the start of the configured day, so any later moment that day
		// or after triggers PayControl.OnExit.
		if (timeLimitState.timeLimit) {
			DateTime limitTime = new DateTime (timeLimitState.year, timeLimitState.month, timeLimitState.day, 
				                                0, 0, 0);
			DateTime currentTime = new DateTime (DateTime.Today.Year, 
			                                    DateTime.Today.Month,
			                                    DateTime.Today.Day,
			                                    DateTime.Now.Hour, 
			                                    DateTime.Now.Minute, 
			                                    DateTime.Now.Second);
			
			
			int result = DateTime.Compare (currentTime, limitTime);
			if (result > 0) {
				if(PayControl.Instance != null){
					PayControl.Instance.OnExit();
				}
			}
		}
		
		if (Screen.width > 720) {
			// Height keeps the camera aspect, so an aspect of 0.5625 gives 720 by 1280.
			Screen.SetResolution (720, (int)(720f / camera.aspect), true);
		}
		
		Application.targetFrameRate = 60;
		
		yield return new WaitForSeconds (0.2f);
		
		splashCamera.gameObject.SetActive(true);
		StartCoroutine (StartSplash ());
	
		yield return 0;
		
		Init ();

		DataManager.Instance.GetGlobalGameData.packageStoreActive = false;

	}
	
	void Init () {
		// Keeps the DataManager object across scene loads before its saved data is read back.
		DontDestroyOnLoad (dataManager.gameObject);
		dataManager.LoadToPlayerPrefabs ();
		dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.INIT_SCENE;

		// Needs PayControl.Instance to exist; one music state sets both the BGM and FX flags.
		bool state = PayControl.Instance.GetMusicState ();
		dataManager.GetGlobalGameData.BGMSound_On = state;
		dataManager.GetGlobalGameData.FXSound_On = state;

	}
	
	public IEnumerator StartSplash () {	
		yield return 0;
		
		initFinish = true;
		
		yield break;
	}


	void Update () {

		if(CameraManager.Instance.loading.activeSelf == false){
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(PayControl.Instance != null){
					PayControl.Instance.OnExit();
				}
			}
		}
	}
	
	void NextScene(){
		Application.LoadLevel("TitleScene");
	}
	
}
