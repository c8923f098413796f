/*
 * Maps a local slot index to an entry in the PathManager's list, returning null when either index
 * is too large for its list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	public class PathSystem : MonoBehaviour
	{
		static PathManager manager;

		public List<int> pathIndexList;

		public Path GetPath( int index)
		{
			if( manager == null)
			{
				manager = PathManager.Instance;
			}

			if( pathIndexList.Count <= index)
				return null;

			if( manager.pathList.Count <= pathIndexList[ index])
				return null;

			return manager.pathList[ pathIndexList[ index]];
		}
	}

}
