/*
 * Builds a row of toggle buttons at one of several anchor points and highlights one of them.
 * Render removes earlier copies, moves to the anchor for the INDI value, clones the template
 * button cnt - 1 times, and registers every toggle under this object with toggleGroup. It then
 * selects index one frame later through EventSetActiveBtns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UnitIndigator : MonoBehaviour
{
	public enum INDI { CHARACTER, PARTS, STORECOVER,  }
	public List<Transform> indigatorList;
	
	public tk2dUIToggleButtonGroup toggleGroup;
	public GameObject button;

	private readonly float LENGTH = 26.6f;
	private readonly float COUNT = 7.98f;
	
	public void Render(int index, int cnt, INDI indi)
	{
		SetTransform(indi);

		// Each clone sits LENGTH further right than the last, and the container shifts left by
		// COUNT per clone. For cnt 3: clones at +26.6 and +53.2, with the container at -15.96.
		for(int i = 0; i < cnt - 1; i++)
		{			
			transform.localPosition = new Vector3(transform.localPosition.x - COUNT, transform.localPosition.y, transform.localPosition.z);
			
			GameObject copyButton = Instantiate(button) as GameObject;
			copyButton.transform.parent = button.transform.parent;
			copyButton.transform.localScale = button.transform.localScale;
			copyButton.transform.localPosition = new Vector3(button.transform.localPosition.x + (i + 1) * LENGTH, button.transform.localPosition.y, 
			                                       button.transform.localPosition.z);
		}
		
		tk2dUIToggleButton[] ui = transform.GetComponentsInChildren<tk2dUIToggleButton>();
		toggleGroup.AddNewToggleButtons(ui);
			
		StartCoroutine(EventSetActiveBtns(index));
	}
	
	private void SetTransform(INDI indi)
	{
		// Keeps only the group's first child, the template button.
		while(toggleGroup.transform.childCount > 1) 
		{	
			DestroyImmediate(toggleGroup.transform.GetChild(1).gameObject);
		}
		transform.localPosition = Vector3.zero;
		transform.position = indigatorList[(int)indi].position;
	}
	
	/// <summary>
	/// index must lie within ToggleBtns.
	/// </summary>
	private void ToggleButton(int index)
	{
		//unAble
		for(int i = 0; i < toggleGroup.ToggleBtns.Length; i++)
		{
			toggleGroup.ToggleBtns[i].onStateGO.SetActive(false);
			toggleGroup.ToggleBtns[i].offStateGO.SetActive(true);
		}
		//Able
		toggleGroup.ToggleBtns[index].onStateGO.SetActive(true);
		toggleGroup.ToggleBtns[index].offStateGO.SetActive(false);
	}

	public IEnumerator EventSetActiveBtns(int index)
	{
		yield return 0;
		ToggleButton(index);
	}

	public void SetActiveBtns(int index)
	{
		ToggleButton(index);
	}

	public void RemoveIndigator()
	{
		// Drops the last anchor; on an empty list the index is -1 and the access throws.
		int index = indigatorList.Count - 1;
		indigatorList.Remove(indigatorList[index]);
	}
}
