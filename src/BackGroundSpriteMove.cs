/*
 * Turns two star sprites and a tint object on or off together. Its coroutine eases the stars
 * toward x = -500 each frame while startShow stays true.
 */
using UnityEngine;
using System.Collections;

public class BackGroundSpriteMove : MonoBehaviour {

	public GameObject star_1;
	public GameObject star_2;
	public GameObject purpe;

	public Animation anim;

	private bool startShow;
	
	public void Refresh(bool show){
		
		startShow = show;
		
		star_1.SetActive (show);
		star_2.SetActive (show);
		purpe.SetActive (show);
	
	}
	
	IEnumerator BackGroundMove () {

		while (startShow) {
			//X
			Vector3 vecFinal1 = new Vector3 (-500, 0, 0);
			SubBackGroundMove (star_1, vecFinal1, 0.05f);
			SubBackGroundMove (star_2, vecFinal1, 0.1f);
			yield return 0;
		}
	}
	
	void SubBackGroundMove (GameObject vecObj, Vector3 vecFinal, float speed) {
		Vector3 vecDistance = vecFinal - vecObj.transform.localPosition;
		vecObj.transform.localPosition += vecDistance * GameTimer.smoothDeltaTime * speed;

		// Within 200 units of the target, a sprite snaps back to the origin so the drift repeats.
		// Speed 0.05 closes about 5% of the remaining gap per second.
		if (Vector3.Distance (vecObj.transform.localPosition, vecFinal) <= 200) {
			vecObj.transform.localPosition = Vector3.zero;
		}
	}

}
