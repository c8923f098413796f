/*
 * Scrolling stage background (prefabs/StageBackGround/<name>, loaded by StageManager). Each loop
 * set is a column of tiles that moves down the screen and wraps to the top; SetLoopIndex picks the
 * set that is shown. The scroll speed eases to a new value over a given time, and a black mask in
 * front darkens the map as the combo grows.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour
{
	[System.Serializable]
	public class LoopSet
	{
		public GameObject root;
		public Transform[] tiles;
	}

	public LoopSet[] loopList;
	public tk2dSprite blackMask;

	// StageManager's InOutAnimator plays the animator with this index when the stage changes.
	public int animatorIndex;

	public float startSpeed = 100f;
	public float maxSpeed = 500f;

	private float tileHeight = 800f;
	private int loopIndex;
	private bool scroll;

	private float currentSpeed;
	private float fromSpeed;
	private float toSpeed;
	private float speedTime;
	private float speedCurrentTime;

	public void Init(tk2dCamera camera)
	{
		if (camera != null && camera.nativeResolutionHeight > 0)
		{
			tileHeight = camera.nativeResolutionHeight;
		}

		scroll = false;
		currentSpeed = fromSpeed = toSpeed = startSpeed;
		speedTime = speedCurrentTime = 0f;
		SetBlackMaskAlpha(0f);
	}

	public void StartScroll(int index)
	{
		SetLoopIndex(index);
		scroll = true;
	}

	public void SetSpeed(float speed, float time)
	{
		fromSpeed = currentSpeed;
		toSpeed = speed;
		speedTime = time;
		speedCurrentTime = 0f;

		if (time <= 0f)
		{
			currentSpeed = toSpeed;
		}
	}

	public void SetBlackMaskAlpha(float alpha)
	{
		if (blackMask == null)
			return;

		Color color = blackMask.color;
		color.a = alpha;
		blackMask.color = color;
	}

	public void SetLoopIndex(int index)
	{
		if (loopList == null || loopList.Length == 0)
			return;

		loopIndex = index < 0 ? 0 : (index >= loopList.Length ? loopList.Length - 1 : index);

		for (int i = 0; i < loopList.Length; ++i)
		{
			if (loopList[i].root != null)
				loopList[i].root.SetActive(i == loopIndex);
		}
	}

	void Update()
	{
		if (!scroll)
			return;

		if (speedCurrentTime < speedTime)
		{
			speedCurrentTime += GameTimer.smoothDeltaTime;
			currentSpeed = Mathf.Lerp(fromSpeed, toSpeed, speedCurrentTime / speedTime);
		}

		if (loopList == null || loopList.Length == 0 || loopList[loopIndex].tiles == null)
			return;

		Transform[] tiles = loopList[loopIndex].tiles;
		float move = currentSpeed * GameTimer.smoothDeltaTime;

		for (int i = 0; i < tiles.Length; ++i)
		{
			if (tiles[i] == null)
				continue;

			Vector3 pos = tiles[i].localPosition;
			pos.y -= move;

			// A tile that has left the bottom of the screen goes back on top of the column.
			if (pos.y <= -tileHeight)
			{
				pos.y += tileHeight * tiles.Length;
			}
			tiles[i].localPosition = pos;
		}
	}
}
