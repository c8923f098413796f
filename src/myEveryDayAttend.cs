/*
 * Daily attendance popup. Its milestone buttons (3, 8, 12, 20, 30) open a sub-popup for that day
 * count. A button sound plays on open and again through the callback handed to the sub-popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class myEveryDayAttend : BasePopup {

    public Vector3[] pos;
	public GameObject parent;
    readonly string PATH = "Prefabs/MainMenu/myAttendDayItem";
    public List<GameObject> dayList = new List<GameObject>();
    public AttendSubPopup subPopup;
    
    void Start () {
	}

    void Button3()
    {
        OpenPopup(3);
    }

    void Button8()
    {
        OpenPopup(8);
    }

    void Button12()
    {
        OpenPopup(12);
    }

    void Button20()
    {
        OpenPopup(20);
    }

    void Button30()
    {
        OpenPopup(30);
    }

    void OpenPopup(int index)
    {
        Sound();
        subPopup.Open(index, () => { Sound(); });
    }

    void Sound()
    {
        // Sound setup happens lazily on the first play.
        if (gameSound == null) { SetSound(); }
        gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
    }
}
