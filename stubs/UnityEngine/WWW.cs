// Stand-in for UnityEngine.WWW: a real HTTP request through HttpClient. Simulated frames take no real time, so the
// first look at isDone (or the coroutine that yields it) waits for the answer: it is there on the next frame.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string _text = "", _error;

		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
		public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }
		WWW(string url, HttpContent content)
		{
			this.url = url;
			task = Run(content);
		}

		async Task Run(HttpContent content)
		{
			try
			{
				HttpResponseMessage response = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
				_text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { _error = e.Message; }
		}

		public string url { get; }
		public bool isDone { get { task.Wait(); return true; } }
		public string text { get { return isDone ? _text : ""; } }
		public string error { get { return isDone ? _error : null; } }
		public void Dispose() { }
		internal override bool keepWaiting { get { return !isDone; } }
	}
}
