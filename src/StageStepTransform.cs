/*
 * Holds an inspector-editable list of per-step index, position and scale entries, with no logic of
 * its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageStepTransform : MonoBehaviour
{
	[System.Serializable]
	public class TransSteps
	{
		public int index;
		public Vector3 position;
		public Vector3 scale;
	}
	public List<TransSteps> transStepsList = new List<TransSteps>();
}
