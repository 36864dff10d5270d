// Stand-in for the Unity engine's WWW and UnityEngine.Networking (UnityWebRequest, DownloadHandler,
// DownloadHandlerTexture): real HTTP with System.Net.Http, done in the background and polled through isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	static class EngineHttp
	{
		internal static readonly HttpClient _client = new HttpClient();

		internal class Result
		{
			internal byte[] _bytes = new byte[0];
			internal string _error;
			internal bool _network_error;
			internal readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		}

		// Sends the request; a body makes it a POST. Header names of the answer are upper-cased, with STATUS holding the status line.
		internal static async Task<Result> Send(string url, byte[] body, Dictionary<string, string> headers)
		{
			var r = new Result();
			try
			{
				var req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (body != null)
				{
					req.Content = new ByteArrayContent(body);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage res = await _client.SendAsync(req).ConfigureAwait(false))
				{
					r._bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					r._headers["STATUS"] = "HTTP/" + res.Version.ToString(2) + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers) r._headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) r._headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if ((int)res.StatusCode >= 400) r._error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				r._error = "Cannot connect to destination host: " + inner.Message;
				r._network_error = true;
				r._headers.Clear();
			}
			return r;
		}
	}

	public class WWW : IDisposable
	{
		readonly Task<EngineHttp.Result> _task;

		public WWW(string url) { _task = EngineHttp.Send(url, null, null); }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { _task = EngineHttp.Send(url, postData, headers); }

		public bool isDone { get { return _task.IsCompleted; } }
		EngineHttp.Result Done { get { return _task.IsCompleted ? _task.Result : null; } }
		public byte[] bytes { get { return Done == null ? new byte[0] : Done._bytes; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public string error { get { return Done == null ? null : Done._error; } }
		public Dictionary<string, string> responseHeaders { get { return Done == null ? new Dictionary<string, string>() : Done._headers; } }

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		/// <summary>
		/// Dispose does nothing in this stub, and the request goes on running in the background,
		/// unlike Unity, which aborts the request and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] _data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(_data).TrimStart('\uFEFF'); } }
	}

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		public static Texture2D GetContent(UnityWebRequest www)
		{
			var tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			tex.LoadImage(www.downloadHandler._data);
			return tex;
		}
	}

	public class UnityWebRequest : IDisposable
	{
		readonly string _url;
		Task<EngineHttp.Result> _task;

		UnityWebRequest(string url, DownloadHandler handler) { _url = url; downloadHandler = handler; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, new DownloadHandler()); }
		public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, new DownloadHandlerTexture()); }

		public DownloadHandler downloadHandler { get; private set; }

		public AsyncOperation Send()
		{
			if (_task == null) _task = EngineHttp.Send(_url, null, null);
			return new AsyncOperation { _check = Finish };
		}

		bool Finish()
		{
			if (!_task.IsCompleted) return false;
			downloadHandler._data = _task.Result._bytes;
			return true;
		}

		EngineHttp.Result Done { get { return _task != null && Finish() ? _task.Result : null; } }

		// As in the engine of that time, isError means a failure to talk to the server, not an HTTP error status.
		public bool isError { get { return Done != null && Done._network_error; } }
		public string error { get { return Done != null && Done._network_error ? Done._error : null; } }

		/// <summary>
		/// Dispose does nothing in this stub, and a request that was sent keeps running, unlike
		/// Unity, which aborts the request and releases its handlers.
		/// </summary>
		public void Dispose() { }
	}
}
