// Stand-in for UnityEngine.WWWForm: url-encoded form fields for a WWW POST.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
