/*
 * On each enable, fills text[i] from the string key ending in i + 1.
 */
using UnityEngine;

public class Step1TutorialUI : MonoBehaviour {
	public tk2dTextMesh[] text;

	void OnEnable(){
		for(int i=0; i<text.Length; i++){
			text[i].text = DataManager.Instance.GetString ("ST_InGame_Tuto0000" + (i + 1));
		}
	}
}
