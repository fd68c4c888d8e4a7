// Stand-in for the socket.io plug-in's small JSON type (JSONObject): fields, lists, str / n / i / b, ToString as JSON.
// Parsing and printing are handed to Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SocketIO
{
	public class JSONObject
	{
		public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

		public Type type = Type.NULL;
		public List<JSONObject> list;
		public List<string> keys;
		public string str;
		public double n;
		public long i;
		public bool b;

		public JSONObject() { }
		public JSONObject(Type t) { type = t; if (t == Type.OBJECT || t == Type.ARRAY) { list = new List<JSONObject>(); keys = t == Type.OBJECT ? new List<string>() : null; } }
		public JSONObject(string s, bool isString) { type = Type.STRING; str = s; }
		public JSONObject(double v) { type = Type.NUMBER; n = v; i = (long)v; }
		public JSONObject(long v) { type = Type.NUMBER; n = v; i = v; }
		public JSONObject(bool v) { type = Type.BOOL; b = v; }
		public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT) { foreach (var kv in dic) AddField(kv.Key, kv.Value); }

		/// <summary>Parses JSON text (an empty or broken text gives a NULL object).</summary>
		public JSONObject(string json) {
			if (string.IsNullOrEmpty(json)) return;
			try {
				var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
				From(JToken.ReadFrom(reader));
			} catch (JsonException) { type = Type.NULL; }
		}

		internal JSONObject(JToken t) { From(t); }

		void From(JToken t) {
			switch (t.Type) {
				case JTokenType.Object:
					type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
					foreach (var p in (JObject)t) { keys.Add(p.Key); list.Add(new JSONObject(p.Value)); }
					break;
				case JTokenType.Array:
					type = Type.ARRAY; list = new List<JSONObject>();
					foreach (var e in (JArray)t) list.Add(new JSONObject(e));
					break;
				case JTokenType.Integer: type = Type.NUMBER; i = (long)t; n = i; break;
				case JTokenType.Float: type = Type.NUMBER; n = (double)t; i = (long)n; break;
				case JTokenType.Boolean: type = Type.BOOL; b = (bool)t; break;
				case JTokenType.Null: case JTokenType.Undefined: type = Type.NULL; break;
				default: type = Type.STRING; str = (string)t; break;
			}
		}

		public bool IsNull { get { return type == Type.NULL; } }
		public bool IsString { get { return type == Type.STRING; } }
		public bool IsNumber { get { return type == Type.NUMBER; } }
		public bool IsObject { get { return type == Type.OBJECT; } }
		public bool IsArray { get { return type == Type.ARRAY; } }
		public bool IsBool { get { return type == Type.BOOL; } }
		public float f { get { return (float)n; } }
		public int Count { get { return list == null ? -1 : list.Count; } }

		/// <summary>Field of an object; null when missing.</summary>
		public JSONObject this[string name] { get { return GetField(name); } }
		/// <summary>
		/// A negative index, or a value that has no list, gives null in this stub, where the
		/// plug-in's JSONObject throws; an index past the end gives null in both.
		/// </summary>
		public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }

		public bool HasField(string name) { return keys != null && keys.Contains(name); }
		public JSONObject GetField(string name) { int k = keys == null ? -1 : keys.IndexOf(name); return k < 0 ? null : list[k]; }

		public void AddField(string name, JSONObject obj) {
			if (type != Type.OBJECT) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
			keys.Add(name);
			list.Add(obj ?? new JSONObject());
		}
		public void AddField(string name, string val) { AddField(name, new JSONObject(val, true)); }
		public void AddField(string name, int val) { AddField(name, new JSONObject(val)); }
		public void AddField(string name, long val) { AddField(name, new JSONObject(val)); }
		public void AddField(string name, float val) { AddField(name, new JSONObject((double)val)); }
		public void AddField(string name, bool val) { AddField(name, new JSONObject(val)); }

		public void Add(JSONObject obj) {
			if (type != Type.ARRAY) { type = Type.ARRAY; list = new List<JSONObject>(); keys = null; }
			list.Add(obj ?? new JSONObject());
		}

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		void Write(StringBuilder sb) {
			switch (type) {
				case Type.STRING: sb.Append(JsonConvert.ToString(str ?? "")); break;
				case Type.NUMBER: sb.Append(n == i ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
				case Type.BOOL: sb.Append(b ? "true" : "false"); break;
				case Type.OBJECT:
					sb.Append('{');
					for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); sb.Append(JsonConvert.ToString(keys[k])).Append(':'); list[k].Write(sb); }
					sb.Append('}');
					break;
				case Type.ARRAY:
					sb.Append('[');
					for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); list[k].Write(sb); }
					sb.Append(']');
					break;
				default: sb.Append("null"); break;
			}
		}
	}
}
