// Stand-in for 2D Toolkit's tk2dUIItem: a clickable UI item. A click (SimulateClick) raises OnClick, flips each
// toggle button on the same object (every toggle listens to its item), and sends SendMessageOnClickMethodName to
// sendMessageTarget when set.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public event Action OnClick;

	public void SimulateClick()
	{
		if (OnClick != null) OnClick();
		foreach (tk2dUIToggleButton toggle in GetComponents<tk2dUIToggleButton>()) toggle.Click();
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "") Engine.Send(sendMessageTarget, SendMessageOnClickMethodName, null);
	}
}
