// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (HttpWebRequest on a worker thread, polled by the game).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine {
	/// <summary>
	/// Each request runs on its own background thread, which fills body, err and respHeaders before
	/// it sets done, and the getters show empty values until then. Unlike Unity, where frames never
	/// wait for the network, EngineHost.Frame calls WaitOpen, which blocks for up to maxSeconds of
	/// real time per request in total.
	/// </summary>
	public class WWW : IDisposable {
		static readonly List<WWW> open = new List<WWW>();
		readonly ManualResetEvent finished = new ManualResetEvent(false);
		float waited;                    // real seconds frames have already waited for this one
		volatile bool done;
		volatile float downloaded;
		byte[] body = new byte[0];
		string err;
		HttpWebRequest request;
		Dictionary<string, string> respHeaders = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			lock (open) open.Add(this);
			var worker = new Thread(() => Fetch(postData, headers)) { IsBackground = true, Name = "WWW" };
			worker.Start();
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers) {
			try {
				if (url.StartsWith("file://")) { body = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = postData != null ? "POST" : "GET";
				request.Timeout = 30000;
				if (headers != null)
					foreach (var h in headers) {
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
						else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) request.UserAgent = h.Value;
						else request.Headers[h.Key] = h.Value;
					}
				if (postData != null) {
					if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse resp;
				try { resp = (HttpWebResponse)request.GetResponse(); }
				catch (WebException we) {
					resp = we.Response as HttpWebResponse;
					if (resp == null) throw;
					err = (int)resp.StatusCode + " " + resp.StatusDescription;
				}
				using (resp) {
					var h = new Dictionary<string, string>();
					foreach (string k in resp.Headers.AllKeys) h[k.ToUpperInvariant()] = resp.Headers[k];
					h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.StatusDescription;
					respHeaders = h;
					long total = resp.ContentLength;
					var ms = new MemoryStream();
					using (Stream s = resp.GetResponseStream()) {
						var buf = new byte[16384];
						int n;
						while ((n = s.Read(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); if (total > 0) downloaded = (float)ms.Length / total; }
					}
					body = ms.ToArray();
				}
			}
			catch (Exception e) { err = e is WebException ? e.Message : e.GetType().Name + ": " + e.Message; }
			finally { downloaded = 1f; done = true; finished.Set(); }
		}

		/// <summary>Called by EngineHost.Frame: waits (bounded) for open requests so the simulated clock does not race the network.</summary>
		internal static void WaitOpen(float maxSeconds) {
			WWW[] list;
			lock (open) { open.RemoveAll(w => w.done); list = open.ToArray(); }
			foreach (WWW w in list) {
				if (w.waited >= maxSeconds) continue;
				var sw = System.Diagnostics.Stopwatch.StartNew();
				w.finished.WaitOne(TimeSpan.FromSeconds(maxSeconds - w.waited));
				w.waited += (float)sw.Elapsed.TotalSeconds;
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// If the server sends no Content-Length, downloaded is never updated, so progress stays at
		/// 0 until done jumps it to 1, unlike Unity's gradual value.
		/// </summary>
		public float progress { get { return done ? 1f : downloaded; } }
		/// <summary>
		/// This does not track the upload: it reads 1 once any download fraction is recorded or the
		/// request is done, and 0 before that.
		/// </summary>
		public float uploadProgress { get { return done || downloaded > 0 ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? respHeaders : new Dictionary<string, string>(); } }
		public Texture2D texture {
			// If the request failed, this returns a blank 2 by 2 texture rather than an error
			// image.
			get { var t = new Texture2D(2, 2); if (done && err == null) t.LoadImage(body); return t; }
		}

		public void Dispose() {
			HttpWebRequest r = request;
			if (!done && r != null) try { r.Abort(); } catch (Exception) { }
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : Escape(e.GetBytes(s)); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }

		// Form / query escaping: letters, digits and -_.* kept, space as '+', the rest as %XX.
		internal static string Escape(byte[] b) {
			var sb = new StringBuilder();
			foreach (byte c in b) {
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append((char)c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(c.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	/// <summary>Form fields sent as application/x-www-form-urlencoded (multipart when binary data is added).</summary>
	public class WWWForm {
		readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string[]> files = new List<string[]>();   // field, file name, mime (bytes kept in fileData)
		readonly List<byte[]> fileData = new List<byte[]>();
		readonly string boundary = "----WWWForm" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? ""))); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) {
			files.Add(new[] { fieldName, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
			fileData.Add(contents);
		}

		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" } }; }
		}

		public byte[] data {
			get {
				if (files.Count == 0)
					return Encoding.ASCII.GetBytes(string.Join("&", fields.Select(f => WWW.Escape(Encoding.UTF8.GetBytes(f.Key)) + "=" + WWW.Escape(f.Value))));
				var ms = new MemoryStream();
				Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (var f in fields) { w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n"); ms.Write(f.Value, 0, f.Value.Length); w("\r\n"); }
				for (int i = 0; i < files.Count; i++) {
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + files[i][0] + "\"; filename=\"" + files[i][1] + "\"\r\nContent-Type: " + files[i][2] + "\r\n\r\n");
					ms.Write(fileData[i], 0, fileData[i].Length); w("\r\n");
				}
				w("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
