/*
 * Restores normal time scale on start and shows the intro button one frame later. TitleScene loads
 * the title scene.
 */
using UnityEngine;
using System.Collections;

public class myPlayAnimation : MonoBehaviour {

    public GameObject IntroBtn;

    
	// Use this for initialization
	void Start () {
        Time.timeScale = 1f;
        StartCoroutine(ShowIntroBtn());
        Debug.Log("这里22");
	}

    IEnumerator  ShowIntroBtn()
    {
        // Skips one frame before activating the button.
        yield return null;
        Debug.Log("这里44");
        IntroBtn.SetActive(true);
    }
    
    public void TitleScene()
    {
        Application.LoadLevel("TitleScene");
        Debug.Log("點擊");
    }
  
  		
	
}
