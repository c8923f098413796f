/*
 * Plays a movie full screen on start, with a white background and hidden controls.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    void Start()
    {
        Handheld.PlayFullScreenMovie("piantou.mp4", Color.white, FullScreenMovieControlMode.Hidden);

    }
	
}
