using UnityEngine;

public class myAttribute : MonoBehaviour {
// Use this for initialization
	void Start () {

		

	}
	

}
