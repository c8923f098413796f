/*
 * Activates the assigned guide object on request.
 */
using UnityEngine;

public class myTouchImg : MonoBehaviour {

    public GameObject yindaoshou;

    public void ShowYindaoshou()
    {

        
        yindaoshou.SetActive(true);
        
    }
}
