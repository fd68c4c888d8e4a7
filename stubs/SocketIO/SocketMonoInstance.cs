// Stand-in for the socket.io plug-in: SocketIOEvent and the singleton component SocketMonoInstance<T> (Connect, Close, Emit, On).
// A REAL socket, with a plain framing instead of Engine.IO/websocket: a TCP connection to the host and port of `url`
// (ws://127.0.0.1:PORT/socket.io/?... -> 127.0.0.1:PORT) carrying one UTF-8 line of JSON per event, both ways:
//     ["eventName", data]\n     (data is any JSON value; ["eventName"] when there is none)
// Lines are received on a worker thread, queued, and handed to the On handlers from Update on the main thread.
// Connection events as the plug-in raises them: "open" when connected, "error" when a connection attempt fails (retried every
// reconnectDelay seconds), "close" + "disconnect" when the server drops the connection, "close" after Close().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;
		public SocketIOEvent(string name) : this(name, null) { }
		public SocketIOEvent(string name, JSONObject data) { this.name = name; this.data = data; }
		public override string ToString() { return string.Format("[SocketIOEvent: name={0}, data={1}]", name, data); }
	}

	public class SocketMonoInstance<T> : MonoBehaviour where T : SocketMonoInstance<T>
	{
		static T _instance;

		/// <summary>The single instance, created on first use on its own GameObject kept across scenes.</summary>
		public static T Instance {
			get {
				if (_instance == null) {
					var go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
				return _instance;
			}
		}

		public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";
		public int reconnectDelay = 5;
		public float ackExpirationTime = 1800f;
		public float pingInterval = 25f;
		public float pingTimeout = 60f;

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly Queue<SocketIOEvent> received = new Queue<SocketIOEvent>();
		readonly object sync = new object();
		TcpClient client;
		Stream stream;
		Thread worker;
		volatile bool closing = true, connected;
		GameObject mGo;

		public GameObject cachedGameObject { get { return mGo ?? (mGo = gameObject); } }
		public bool IsConnected { get { return connected; } }

		protected virtual void Awake() {
			if (_instance == null) _instance = (T)this;
			InitData();
		}
		protected virtual void Start() { }
		/// <summary>Sets url and the handlers; called on Awake and again before each Connect.</summary>
		protected virtual void InitData() { }

		protected virtual void Update() {
			while (true) {
				SocketIOEvent ev;
				lock (sync) { if (received.Count == 0) break; ev = received.Dequeue(); }
				List<Action<SocketIOEvent>> list;
				if (!handlers.TryGetValue(ev.name, out list)) continue;
				foreach (var h in list.ToArray()) {
					try { h(ev); } catch (Exception e) { Debug.LogException(e); }
				}
			}
		}

		protected virtual void OnApplicationQuit() { Close(); }
		protected virtual void OnDestroy() { Stop(); if (_instance == this) _instance = null; }

		public virtual void Destroy() {
			Close();
			if (_instance == this) _instance = null;
			UnityEngine.Object.Destroy(gameObject);
		}

		public void On(string ev, Action<SocketIOEvent> callback) {
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list)) handlers[ev] = list = new List<Action<SocketIOEvent>>();
			list.Add(callback);
		}

		public void Off(string ev, Action<SocketIOEvent> callback) {
			List<Action<SocketIOEvent>> list;
			if (handlers.TryGetValue(ev, out list)) list.Remove(callback);
		}

		/// <summary>Opens the connection on a worker thread; "open" follows once connected.</summary>
		public virtual void Connect() {
			InitData();
			if (!closing) return;
			closing = false;
			string host; int port;
			ParseUrl(url, out host, out port);
			worker = new Thread(() => Run(host, port)) { IsBackground = true, Name = "SocketIO " + host + ":" + port };
			worker.Start();
		}

		public virtual void Close() {
			bool was = !closing;
			Stop();
			if (was) Enqueue(new SocketIOEvent("close"));
		}

		public void Emit(string ev) { Send(ev, null); }
		public void Emit(string ev, JSONObject data) { Send(ev, data); }

		void Send(string ev, JSONObject data) {
			string line = "[" + Newtonsoft.Json.JsonConvert.ToString(ev) + (data == null ? "" : "," + data) + "]\n";
			byte[] bytes = Encoding.UTF8.GetBytes(line);
			lock (sync) {
				if (!connected || stream == null) { Debug.LogWarning("SocketIO: not connected, dropped " + ev); return; }
				try { stream.Write(bytes, 0, bytes.Length); stream.Flush(); }
				catch (Exception e) { Debug.LogWarning("SocketIO: send failed: " + e.Message); }
			}
		}

		void Stop() {
			closing = true;
			lock (sync) {
				connected = false;
				if (client != null) client.Close();
				client = null; stream = null;
			}
		}

		void Enqueue(SocketIOEvent ev) { lock (sync) received.Enqueue(ev); }

		static void ParseUrl(string url, out string host, out int port) {
			var u = new Uri(url);
			host = u.Host;
			port = u.Port > 0 ? u.Port : (u.Scheme == "wss" || u.Scheme == "https" ? 443 : 80);
		}

		void Run(string host, int port) {
			while (!closing) {
				var c = new TcpClient();
				try { c.Connect(host, port); }
				catch (Exception e) {
					c.Close();
					if (closing) return;
					Enqueue(new SocketIOEvent("error", new JSONObject(e.Message, true)));
					Thread.Sleep(Math.Max(1, reconnectDelay) * 1000);
					continue;
				}
				StreamReader reader;
				lock (sync) {
					if (closing) { c.Close(); return; }
					client = c; stream = c.GetStream(); connected = true;
					reader = new StreamReader(stream, new UTF8Encoding(false));
				}
				Enqueue(new SocketIOEvent("open"));
				try {
					string line;
					while ((line = reader.ReadLine()) != null) {
						if (line.Trim().Length == 0) continue;
						SocketIOEvent ev = Decode(line);
						if (ev != null) Enqueue(ev);
					}
				} catch (Exception) { }
				lock (sync) { connected = false; if (client == c) { client = null; stream = null; } }
				c.Close();
				if (closing) return;
				Enqueue(new SocketIOEvent("close"));
				Enqueue(new SocketIOEvent("disconnect"));
				Thread.Sleep(Math.Max(1, reconnectDelay) * 1000);
			}
		}

		static SocketIOEvent Decode(string line) {
			try {
				var arr = (JArray)JToken.ReadFrom(new Newtonsoft.Json.JsonTextReader(new StringReader(line)) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None });
				if (arr.Count == 0) return null;
				return new SocketIOEvent((string)arr[0], arr.Count > 1 ? new JSONObject(arr[1]) : null);
			} catch (Exception e) {
				Debug.LogWarning("SocketIO: bad line: " + e.Message);
				return null;
			}
		}
	}
}
