/*
 * Scrolls two sets of objects downward every frame at separate speeds. Each object wraps back to
 * the top once it passes a lower bound, which gives an endless vertical scroll.
 */
using UnityEngine;

public class myGameBackground : MonoBehaviour {

    public GameObject[] BgImage;
    float cameraWidth;
    public GameObject[] map;
    public float mSpeed1 = 160;
    public float mSpeed2 = 222;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        BgMove();
        MapMove();
	}
    
    void BgMove()
    {
        for (int i = 0; i < BgImage.Length; i++)
        {
            BgImage[i].transform.localPosition = new Vector3(0, BgImage[i].transform.localPosition.y - mSpeed1 * Time.deltaTime, 117);
            if (BgImage[i].transform.localPosition.y < -960)
            {
                // Wraps to 1920 minus this frame's step; at 160 units/s and 0.02 s per frame the
                // image restarts at 1916.8.
                BgImage[i].transform.localPosition = new Vector3(0, 1920 - mSpeed1 * Time.deltaTime, 117);
            }
        }

    }

    void MapMove()
    {
        for (int i = 0; i < map.Length; i++)
        {
            map[i].transform.localPosition = new Vector3(0, map[i].transform.localPosition.y - mSpeed2 * Time.deltaTime, 0);
            if (map[i].transform.localPosition.y <= -1000)
            {
                // Unlike the backgrounds, maps snap to exactly 2000 without subtracting the
                // frame's step.
                map[i].transform.localPosition = new Vector3(0, 2000, 0);
            }
        }
    }
	
}
