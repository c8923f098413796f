/*
 * Scene-wide path list exposed through a static Instance that Awake overwrites with the newest
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	public class PathManager : MonoBehaviour
	{
		public static PathManager Instance{ get; set;}

		public List<Path> pathList = new List<Path>();

		void Awake()
		{
			Instance = this;
		}
	}
}
