// Stand-in for 2D Toolkit's tk2dUIToggleButtonGroup: radio group; SelectedIndex (-1 = none) turns exactly that
// button on; AddNewToggleButtons replaces the buttons and keeps the selected index.
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	[SerializeField] tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
	[SerializeField] int selectedIndex = -1;

	public tk2dUIToggleButton[] ToggleBtns { get { return toggleBtns; } }

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			selectedIndex = value;
			for (int i = 0; i < toggleBtns.Length; i++)
				if (toggleBtns[i] != null) toggleBtns[i].SetState(i == value);
		}
	}

	void Awake() { AddNewToggleButtons(toggleBtns); }

	public void AddNewToggleButtons(tk2dUIToggleButton[] newToggleBtns)
	{
		toggleBtns = newToggleBtns;
		foreach (tk2dUIToggleButton btn in toggleBtns) if (btn != null) btn.group = this;
		SelectedIndex = selectedIndex < toggleBtns.Length ? selectedIndex : -1;
	}
}
