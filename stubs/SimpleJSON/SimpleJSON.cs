// Stand-in for SimpleJSON (the old Bunny83 API: JSONNode, JSONClass, JSONArray, JSONData, lazy nodes for missing keys).
// A small working replacement: parsing and printing are handed to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public enum JSONBinaryTag { Array = 1, Class = 2, Value = 3, IntValue = 4, DoubleValue = 5, BoolValue = 6, FloatValue = 7 }

	public class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>Key of this node in its parent object ("" in arrays).</summary>
		public string Key = "";
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual JSONBinaryTag ValueType { get { return JSONBinaryTag.Value; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add("", aItem); }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual IEnumerable<string> Keys { get { yield break; } }

		public virtual int AsInt {
			// In this stub, text with a fraction or exponent such as "3.7" gives its truncated
			// integer 3, whereas SimpleJSON's plain int.TryParse gives 0 for it.
			get { int v; if (int.TryParse(Value, NumberStyles.Integer, Inv, out v)) return v; double d; return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? (int)d : 0; }
			set { Value = value.ToString(Inv); }
		}
		public virtual long AsLong {
			// The same fallback applies: "12.9" gives 12 here, where SimpleJSON gives 0.
			get { long v; if (long.TryParse(Value, NumberStyles.Integer, Inv, out v)) return v; double d; return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? (long)d : 0; }
			set { Value = value.ToString(Inv); }
		}
		public virtual float AsFloat {
			// This stub parses with the invariant culture, so "1.5" reads as 1.5 under any locale;
			// SimpleJSON's plain TryParse follows the current culture.
			get { float v; return float.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0f; }
			set { Value = value.ToString("R", Inv); }
		}
		public virtual double AsDouble {
			get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0.0; }
			set { Value = value.ToString("R", Inv); }
		}
		public virtual bool AsBool {
			get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
			set { Value = value ? "true" : "false"; }
		}
		public virtual JSONArray AsArray { get { return this as JSONArray; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }
		// Old SimpleJSON: a missing key's lazy node compares equal to null.
		public static bool operator ==(JSONNode a, object b) {
			if (b == null && a is JSONLazyCreator) return true;
			if (ReferenceEquals(a, null) && b is JSONLazyCreator) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return Write(); }
		internal virtual string Write() { return "\"\""; }

		public static JSONNode Parse(string aJSON) {
			if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0) return null;
			try {
				var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
				return From(JToken.ReadFrom(reader));
			} catch (JsonException e) {
				throw new Exception("JSON Parse: " + e.Message);
			}
		}

		static JSONNode From(JToken t) {
			switch (t.Type) {
				case JTokenType.Object:
					var c = new JSONClass();
					foreach (var p in (JObject)t) c.Add(p.Key, From(p.Value));
					return c;
				case JTokenType.Array:
					var a = new JSONArray();
					foreach (var e in (JArray)t) a.Add(From(e));
					return a;
				case JTokenType.String: return new JSONData((string)t);
				case JTokenType.Integer: return new JSONData(Convert.ToString(((JValue)t).Value, Inv), JSONBinaryTag.IntValue);
				case JTokenType.Float: return new JSONData(Convert.ToString(((JValue)t).Value, Inv), JSONBinaryTag.DoubleValue);
				case JTokenType.Boolean: return new JSONData((bool)t);
				case JTokenType.Null: return new JSONData("null", JSONBinaryTag.IntValue);
				default: return new JSONData(t.ToString(Formatting.None));
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			get { return (aIndex < 0 || aIndex >= m_List.Count) ? new JSONLazyCreator(this) : m_List[aIndex]; }
			set { if (aIndex < 0 || aIndex >= m_List.Count) Add(value); else { value.Key = ""; m_List[aIndex] = value; } }
		}
		public override JSONNode this[string aKey] { get { return new JSONLazyCreator(this); } set { Add(value); } }
		public override int Count { get { return m_List.Count; } }
		public override JSONBinaryTag ValueType { get { return JSONBinaryTag.Array; } }
		public override void Add(string aKey, JSONNode aItem) { if (aItem == null) aItem = new JSONData(""); aItem.Key = ""; m_List.Add(aItem); }
		public override JSONNode Remove(int aIndex) {
			if (aIndex < 0 || aIndex >= m_List.Count) return null;
			JSONNode n = m_List[aIndex]; m_List.RemoveAt(aIndex); return n;
		}
		public override JSONNode Remove(JSONNode aNode) { m_List.Remove(aNode); return aNode; }
		public override IEnumerable<JSONNode> Childs { get { return m_List; } }
		public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
		internal override string Write() {
			var parts = new List<string>();
			foreach (var n in m_List) parts.Add(n.Write());
			return "[" + string.Join(",", parts) + "]";
		}
	}

	public class JSONClass : JSONNode, IEnumerable
	{
		readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string aKey) { for (int i = 0; i < m_Items.Count; i++) if (m_Items[i].Key == aKey) return i; return -1; }

		public override JSONNode this[string aKey] {
			get { int i = IndexOf(aKey); return i >= 0 ? m_Items[i].Value : new JSONLazyCreator(this, aKey); }
			set { Add(aKey, value); }
		}
		public override JSONNode this[int aIndex] {
			get { return (aIndex < 0 || aIndex >= m_Items.Count) ? null : m_Items[aIndex].Value; }
			set { if (aIndex >= 0 && aIndex < m_Items.Count) Add(m_Items[aIndex].Key, value); }
		}
		public override int Count { get { return m_Items.Count; } }
		public override JSONBinaryTag ValueType { get { return JSONBinaryTag.Class; } }
		public override void Add(string aKey, JSONNode aItem) {
			if (aItem == null) aItem = new JSONData("");
			if (string.IsNullOrEmpty(aKey)) aKey = Guid.NewGuid().ToString();
			aItem.Key = aKey;
			int i = IndexOf(aKey);
			if (i >= 0) m_Items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			else m_Items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
		}
		public override JSONNode Remove(string aKey) {
			int i = IndexOf(aKey); if (i < 0) return null;
			JSONNode n = m_Items[i].Value; m_Items.RemoveAt(i); return n;
		}
		public override JSONNode Remove(int aIndex) { return (aIndex < 0 || aIndex >= m_Items.Count) ? null : Remove(m_Items[aIndex].Key); }
		public override JSONNode Remove(JSONNode aNode) { int i = m_Items.FindIndex(p => ReferenceEquals(p.Value, aNode)); if (i >= 0) m_Items.RemoveAt(i); return aNode; }
		public override IEnumerable<JSONNode> Childs { get { foreach (var p in m_Items) yield return p.Value; } }
		public override IEnumerable<string> Keys { get { foreach (var p in m_Items) yield return p.Key; } }
		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
		internal override string Write() {
			var parts = new List<string>();
			foreach (var p in m_Items) parts.Add(JsonConvert.ToString(p.Key) + ":" + p.Value.Write());
			return "{" + string.Join(",", parts) + "}";
		}
	}

	public class JSONData : JSONNode
	{
		string m_Data;
		JSONBinaryTag m_Tag;

		public JSONData(string aData) { m_Data = aData ?? ""; m_Tag = JSONBinaryTag.Value; }
		internal JSONData(string aData, JSONBinaryTag aTag) { m_Data = aData; m_Tag = aTag; }
		public JSONData(int aData) { AsInt = aData; }
		public JSONData(long aData) { AsLong = aData; }
		public JSONData(float aData) { AsFloat = aData; }
		public JSONData(double aData) { AsDouble = aData; }
		public JSONData(bool aData) { AsBool = aData; }

		public override string Value { get { return m_Data; } set { m_Data = value ?? ""; m_Tag = JSONBinaryTag.Value; } }
		public override int AsInt { set { m_Data = value.ToString(CultureInfo.InvariantCulture); m_Tag = JSONBinaryTag.IntValue; } }
		public override long AsLong { set { m_Data = value.ToString(CultureInfo.InvariantCulture); m_Tag = JSONBinaryTag.IntValue; } }
		public override float AsFloat { set { m_Data = value.ToString("R", CultureInfo.InvariantCulture); m_Tag = JSONBinaryTag.FloatValue; } }
		public override double AsDouble { set { m_Data = value.ToString("R", CultureInfo.InvariantCulture); m_Tag = JSONBinaryTag.DoubleValue; } }
		public override bool AsBool { set { m_Data = value ? "true" : "false"; m_Tag = JSONBinaryTag.BoolValue; } }
		public override JSONBinaryTag ValueType { get { return m_Tag; } }
		/// <summary>
		/// Numbers, booleans and parsed nulls print unquoted here, so a parsed 5 writes 5, while
		/// SimpleJSON's old writer quotes every value.
		/// </summary>
		internal override string Write() { return m_Tag == JSONBinaryTag.Value ? JsonConvert.ToString(m_Data) : m_Data; }
	}

	/// <summary>What a missing key or index answers: == null, Value "", AsInt 0; assigning to it creates the entry in its parent.</summary>
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node;
		readonly string m_Key;

		public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; m_Key = null; }
		public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

		void Set(JSONNode aVal) {
			if (m_Key == null) m_Node.Add(aVal); else m_Node.Add(m_Key, aVal);
			m_Node = null;
		}
		public override JSONNode this[int aIndex] {
			get { return new JSONLazyCreator(this); }
			set { var a = new JSONArray(); a.Add(value); Set(a); }
		}
		public override JSONNode this[string aKey] {
			get { return new JSONLazyCreator(this, aKey); }
			set { var c = new JSONClass(); c.Add(aKey, value); Set(c); }
		}
		public override void Add(string aKey, JSONNode aItem) {
			if (string.IsNullOrEmpty(aKey)) { var a = new JSONArray(); a.Add(aItem); Set(a); }
			else { var c = new JSONClass(); c.Add(aKey, aItem); Set(c); }
		}
		public override string Value { get { return ""; } set { Set(new JSONData(value)); } }
		public override int AsInt { get { return 0; } set { Set(new JSONData(value)); } }
		public override long AsLong { get { return 0; } set { Set(new JSONData(value)); } }
		public override float AsFloat { get { return 0f; } set { Set(new JSONData(value)); } }
		public override double AsDouble { get { return 0.0; } set { Set(new JSONData(value)); } }
		public override bool AsBool { get { return false; } set { Set(new JSONData(value)); } }
		public override string ToString() { return ""; }
	}
}
