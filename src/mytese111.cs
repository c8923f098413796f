using UnityEngine;

public class mytese111 : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
