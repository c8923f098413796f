/*
 * On-screen debug buttons that start a stage's background, step its loop index (1, 2, 3…) and play
 * an event stage.
 */
using UnityEngine;

public class BackgroundTest : MonoBehaviour {
	public StageManager manager;
	int index = 1;
	int loopIndex = 1;
	void Start () {
		manager.Init();
	}

	void OnGUI () {
		if(GUILayout.Button("Start"))
		{
			manager.PlayBackground();
		}
		if(GUILayout.Button("Change Index"))
		{
			manager.SetChangeLoopIndex (loopIndex);
			loopIndex ++;
		}
		if(GUILayout.Button("PlayEventStage"))
		{
			manager.PlayEventStage();
			index ++;
		}
	}
}
