/*
 * Stores, as a Unity asset, a list of rows pairing each key with Chinese and Korean text.
 */
using UnityEngine;
using System.Collections.Generic;

public class StringTable : ScriptableObject
{
	[System.Serializable]
	public class STRINGTABLELIST
	{
		public string Key;
		public string Chinese;
		public string Korean;
	}
	public List<STRINGTABLELIST> stringtablelist = new List<STRINGTABLELIST>();


}
