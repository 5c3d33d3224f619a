// Stand-in of the Unity engine (UnityEngine.WWW): a real HTTP request (a local path is read from disk), done in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The constructor starts the fetch as a background task; until it completes, error, bytes and
	/// headers come from an empty response.
	/// </summary>
	public class WWW : IDisposable
	{
		class Response
		{
			public byte[] bytes = new byte[0];
			public string error;
			public Dictionary<string, string> headers = new Dictionary<string, string>();
		}

		static readonly HttpClient sClient = new HttpClient();

		readonly string mUrl;
		readonly Task<Response> mTask;
		AssetBundle mBundle;

		public WWW(string url)
		{
			mUrl = url;
			mTask = Fetch(url, null);
		}

		public WWW(string url, WWWForm form)
		{
			mUrl = url;
			mTask = Fetch(url, new FormUrlEncodedContent(form.mFields));
		}

		static async Task<Response> Fetch(string url, HttpContent content)
		{
			Response r = new Response();
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
				{
					string path = url.StartsWith("file://") ? url.Substring(7) : url;
					int query = path.IndexOf('?');
					r.bytes = await Task.Run(() => File.ReadAllBytes((query < 0) ? path : path.Substring(0, query)));
					return r;
				}
				HttpResponseMessage message = (content == null) ? await sClient.GetAsync(uri) : await sClient.PostAsync(uri, content);
				r.bytes = await message.Content.ReadAsByteArrayAsync();
				foreach (KeyValuePair<string, IEnumerable<string>> h in message.Headers)
					r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in message.Content.Headers)
					r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				if (!message.IsSuccessStatusCode)
					r.error = (int)message.StatusCode + " " + message.ReasonPhrase;
			}
			catch (Exception e)
			{
				r.error = (e.InnerException ?? e).Message;
			}
			return r;
		}

		Response Result
		{
			get { return mTask.IsCompleted ? mTask.Result : new Response(); }
		}

		public string url
		{
			get { return mUrl; }
		}

		public bool isDone
		{
			get { return mTask.IsCompleted; }
		}

		public float progress
		{
			// Only 0 or 1 in this stub, where Unity reports partial download progress.
			get { return mTask.IsCompleted ? 1f : 0f; }
		}

		public string error
		{
			get { return Result.error; }
		}

		public byte[] bytes
		{
			get { return Result.bytes; }
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(Result.bytes);
				return (s.Length > 0 && s[0] == '\uFEFF') ? s.Substring(1) : s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return Result.headers; }
		}

		// The bundle that the response holds (see AssetBundle), null for any other response.
		public AssetBundle assetBundle
		{
			get
			{
				if (mBundle == null && isDone && error == null)
					mBundle = AssetBundle.FromBytes(bytes);
				return mBundle;
			}
		}

		/// <summary>
		/// Does nothing in this stub, where Unity's Dispose aborts a download still under way.
		/// </summary>
		public void Dispose()
		{
		}

		// The engine keeps no bundle cache here (Caching stays empty): the bundle is downloaded each time.
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
