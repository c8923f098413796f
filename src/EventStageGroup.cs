/*
 * A stage group played between two normal groups (the rush event). Like StageGroup it holds its
 * phases as child StageNodes; StartStage plays them one after another, each starting when the one
 * before is cleared.
 */
using UnityEngine;

public class EventStageGroup : MonoBehaviour
{
	public StageNode[] nodeList;

	private int currentIndex = 0;

	public void StartStage()
	{
		currentIndex = 0;
		PlayNode();
	}

	void PlayNode()
	{
		if (nodeList == null || currentIndex >= nodeList.Length)
			return;

		StageNode node = nodeList[currentIndex];
		node.onStageNodeClear = OnNodeClear;
		node.gameObject.SetActive(true);
		node.Init();
		node.PlayStage();
	}

	void OnNodeClear()
	{
		nodeList[currentIndex].Release();
		nodeList[currentIndex].gameObject.SetActive(false);
		currentIndex++;
		PlayNode();
	}
}
