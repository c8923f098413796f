using UnityEngine;

public class PlayTk2dAnim : MonoBehaviour {

	public bool play;
	public bool stop;

	tk2dSpriteAnimator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (play) {
			animator.Play();
			play = false;
		}

		if (stop) {
			animator.Stop();
			stop = false;
		}
	}
}
