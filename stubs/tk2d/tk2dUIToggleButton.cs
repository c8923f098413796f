// Stand-in for 2D Toolkit's tk2dUIToggleButton: on/off state shown by onStateGO/offStateGO; in a group, turning
// on selects it there.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	public GameObject offStateGO, onStateGO;
	[SerializeField] bool isOn;
	internal tk2dUIToggleButtonGroup group;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			SetState(value);
			if (value && group != null) group.SelectedIndex = System.Array.IndexOf(group.ToggleBtns, this);
		}
	}

	internal void SetState(bool on)
	{
		isOn = on;
		if (onStateGO != null) onStateGO.SetActive(on);
		if (offStateGO != null) offStateGO.SetActive(!on);
	}

	internal void Click() { IsOn = group != null || !isOn; }
}
