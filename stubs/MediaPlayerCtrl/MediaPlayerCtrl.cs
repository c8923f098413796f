// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl: a movie player that plays nothing.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public void Stop() { }
}
