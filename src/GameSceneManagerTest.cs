/*
 * Debug harness for a game scene. It sets the main character and starts the stage, sound managers
 * and game sound. On-screen buttons start the stage and background, reload the scene, or change
 * Time.timeScale in steps of 0.5.
 */
using UnityEngine;

public class GameSceneManagerTest : MonoBehaviour {
	public GameSceneManager manager;
	public DataManager data;
	public Character charater;
	float speed = 1f;
	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Init()
	{
		UnitControlManager.Instance.MainCharacter = charater;
	
		manager.stageManager.Init();
		manager.soundManager.InstanceInit();
		manager.gameSound.Init();
	}
	
	void OnGUI()
	{
		if(GUILayout.Button("Start"))
		{
			GameStart();
		}
		if(GUILayout.Button("ReMove"))
		{
			Clear();
		}
		
		if(GUILayout.Button("Slow"))
		{
			// Slowing steps from 1 to 0.5 to 0, which pauses the game. At 0 or below the button
			// does nothing.
			if(speed <= 0)
			{
				return;
			}
			else 
			speed-=0.5f;
			Time.timeScale = speed;
		}
		if(GUILayout.Button("Fast"))
		{
			speed+=0.5f;
			Time.timeScale = speed;
		}
	}
	
	
	void GameStart()
	{
		manager.stageManager.PlayStage();
		manager.stageManager.PlayBackground();
	}
	
	void Clear()
	{
		// Reloads the open scene, which resets everything in it.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	void Create()
	{
	}
}
