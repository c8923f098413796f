/*
 * Debug buttons that initialise a StageManager and play its stage.
 */
using UnityEngine;

public class StageNodeTest : MonoBehaviour {
	public StageManager mgr;
	void OnGUI () {
		if(GUILayout.Button("Init"))
		{
			mgr.Init();
		}
		if(GUILayout.Button("Play"))
		{
			mgr.PlayStage();
		}
	}
}
