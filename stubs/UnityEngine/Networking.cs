// Stands in for the Unity engine's web requests: WWW, WWWForm (UnityEngine) and UnityWebRequest with its
// handlers (UnityEngine.Networking). Requests are real: file:// URLs read the file, http(s) goes through
// System.Net.Http.HttpClient; a coroutine waits on them until done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	// One request in flight; its results are read once done is set.
	sealed class WebCall
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		volatile bool done;
		public byte[] body = new byte[0];
		public long status;
		public string error;
		public bool networkError;

		public bool isDone => done;

		public static WebCall Start(string url, string method, byte[] data, IDictionary<string, string> headers, int timeoutSeconds)
		{
			WebCall call = new WebCall();
			Task.Run(async () =>
			{
				try
				{
					await call.Run(url, method, data, headers, timeoutSeconds);
				}
				catch (Exception e)
				{
					call.networkError = true;
					call.error = e is OperationCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
				}
				call.done = true;
			});
			return call;
		}

		async Task Run(string url, string method, byte[] data, IDictionary<string, string> headers, int timeoutSeconds)
		{
			Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
			if (!uri.IsAbsoluteUri || uri.IsFile)
			{
				string path = uri.IsAbsoluteUri ? uri.LocalPath : url;
				if (File.Exists(path))
				{
					body = File.ReadAllBytes(path);
					status = 0;
				}
				else
				{
					networkError = true;
					error = "Cannot resolve destination host";
				}
				return;
			}
			using HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), uri);
			if (data != null)
			{
				msg.Content = new ByteArrayContent(data);
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value))
					{
						msg.Content ??= new ByteArrayContent(new byte[0]);
						msg.Content.Headers.Remove(h.Key);
						msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			using CancellationTokenSource cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource();
			using HttpResponseMessage resp = await client.SendAsync(msg, cts.Token);
			body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
			status = (long)resp.StatusCode;
			if (status >= 400)
			{
				error = "HTTP/1.1 " + status + " " + resp.ReasonPhrase;
			}
		}
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebCall call;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			call = WebCall.Start(url, postData == null ? "GET" : "POST", postData, headers, 0);
		}

		public string url { get; }
		public bool isDone => call.isDone;
		public float progress => call.isDone ? 1f : 0f;
		public override bool keepWaiting => !call.isDone;
		public string error => call.isDone ? call.error : null;
		public byte[] bytes => call.isDone ? call.body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public AssetBundle assetBundle => AssetBundle.LoadFromMemory(bytes);
		public Texture2D textureNonReadable => texture;

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace("+", " "));
		}

		public void Dispose()
		{
		}
	}

	// Form fields sent as application/x-www-form-urlencoded.
	public sealed class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));

		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public static class Caching
	{
		public static bool ready => true;

		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}

		public static bool ClearCache()
		{
			return true;
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		WebCall call;
		UnityWebRequestAsyncOperation operation;

		public UnityWebRequest()
		{
		}

		public UnityWebRequest(string url) : this(url, kHttpVerbGET)
		{
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		DownloadHandler download;

		public DownloadHandler downloadHandler
		{
			get
			{
				if (isDone && download != null)
				{
					download.received = call.body;
				}
				return download;
			}
			set { download = value; }
		}

		public UploadHandler uploadHandler { get; set; }
		public bool isDone => call != null && call.isDone;
		public bool isNetworkError => isDone && call.networkError;
		public string error => isDone ? call.error : null;
		public long responseCode => isDone ? call.status : -1;

		public void SetRequestHeader(string name, string value)
		{
			headers[name] = value;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (operation == null)
			{
				Dictionary<string, string> all = new Dictionary<string, string>(headers);
				if (uploadHandler?.contentType != null && !all.ContainsKey("Content-Type"))
				{
					all["Content-Type"] = uploadHandler.contentType;
				}
				call = WebCall.Start(url, method, uploadHandler?.data, all, timeout);
				operation = new UnityWebRequestAsyncOperation(this);
				EngineLoop.AddOperation(operation);
			}
			return operation;
		}

		public UnityWebRequestAsyncOperation Send()
		{
			return SendWebRequest();
		}

		public void Dispose()
		{
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		public UnityWebRequest webRequest { get; }

		internal override bool Poll()
		{
			if (!isDone && webRequest.isDone)
			{
				Complete();
			}
			return isDone;
		}
	}

	public class DownloadHandler : IDisposable
	{
		internal byte[] received;

		public byte[] data => received;
		public string text => received == null ? null : Encoding.UTF8.GetString(received);
		public bool isDone => received != null;

		public void Dispose()
		{
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }

		public void Dispose()
		{
		}
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
		}
	}
}
