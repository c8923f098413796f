/*
 * A Unity component whose public method writes a fixed message to the console log.
 */
using UnityEngine;

public class tesy6 : MonoBehaviour {

	public void aaa(){
		UnityEngine.Debug.Log ("点击");
	}
}
