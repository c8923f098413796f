/*
 * Forces the assigned camera to roughly a 16:9 aspect ratio when the scene starts.
 */
using UnityEngine;

public class Resolution : MonoBehaviour {
	
	public Camera mainCamera;
	
	void Start(){
		mainCamera.aspect = 1.78f;
	}
}
