// Stand-in for 2D Toolkit's tk2dUIItem: a clickable UI item. A click (SimulateClick) raises OnClick, flips a
// toggle button on the same object, and sends SendMessageOnClickMethodName to sendMessageTarget when set.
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
		tk2dUIToggleButton toggle = (tk2dUIToggleButton)Engine.Raw(gameObject, typeof(tk2dUIToggleButton));
		if (toggle != null) toggle.Click();
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "") Engine.Send(sendMessageTarget, SendMessageOnClickMethodName, null);
	}
}
