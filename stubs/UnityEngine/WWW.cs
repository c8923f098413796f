// Stand-in for UnityEngine.WWW: a real HTTP request through HttpClient; a coroutine that yields it waits until isDone.
// Frames are not paced, so asking isDone of a pending request lets up to one frame (1/60 s) of real time pass first.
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

		public WWW(string url) : this(url, (HttpContent)null) { }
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
		public bool isDone { get { return task.IsCompleted || task.Wait(TimeSpan.FromSeconds(1 / 60f)); } }
		public string text { get { return isDone ? _text : ""; } }
		public string error { get { return isDone ? _error : null; } }
		public void Dispose() { }
		internal override bool keepWaiting { get { return !isDone; } }
	}
}
