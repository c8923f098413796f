/*
 * Serializable data holder pairing a key and a length with arrays of positions, rotations and
 * scales.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	[System.Serializable]
	public class Path
	{
		public float pathLength;

		public HashCodePair key;
		public Vector3[] transPos;
		public List<Quaternion> transRot;
		public List<Vector3> transScale;
	}
}
