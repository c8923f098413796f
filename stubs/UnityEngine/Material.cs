// Stand-in for UnityEngine.Material: keeps the colours set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}
}
