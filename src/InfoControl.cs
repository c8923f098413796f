/*
 * Hides every renderer under this object while its world Y rotation is strictly between 90 and 270
 * degrees, so a card's content vanishes while it faces away. It shows them again otherwise,
 * checking every frame.
 */
using UnityEngine;

public class InfoControl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        int mod = (int)transform.eulerAngles.y % 360;
        if( transform.eulerAngles.y > 90 && transform.eulerAngles.y < 270)
        {
            Renderer[] renders = transform.GetComponentsInChildren<Renderer>();
            foreach(Renderer render in renders)
            {
                render.enabled = false;
            }
            
        }
        else
        {
            Renderer[] renders = transform.GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renders)
            {
                render.enabled = true;
            }
        }
    }
}
