// Stand-in of the SimpleJSON library: a tree of JSONNode (JSONClass objects, JSONArray arrays, JSONData
// values) with the members the game's files call; the text is parsed by System.Text.Json.
// A missing key reads as a node that equals null, has Value "" and numbers 0, as the callers expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode : IEnumerable
	{
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

		public virtual void Add(string key, JSONNode item) { }
		public virtual void Add(JSONNode item) { Add("", item); }
		public virtual JSONNode Remove(string key) { return null; }
		public virtual JSONNode Remove(int index) { return null; }

		IEnumerator IEnumerable.GetEnumerator() { return Childs.GetEnumerator(); }

		public virtual int AsInt
		{
			get
			{
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return i;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return (int)d;
				return 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual long AsLong
		{
			get
			{
				if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return (long)d;
				return 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual double AsDouble
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0.0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual bool AsBool
		{
			get
			{
				if (bool.TryParse(Value, out var b)) return b;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d != 0.0;
				return !string.IsNullOrEmpty(Value);
			}
			set { Value = value ? "true" : "false"; }
		}
		public virtual JSONArray AsArray { get { return this as JSONArray; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		/// <summary>True for the nodes that stand for "nothing": a missing key or a JSON null.</summary>
		internal virtual bool IsNothing { get { return false; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (object)d == null || d.IsNothing ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNothing = (object)a == null || a.IsNothing;
			if (b == null) return aNothing;
			if (b is JSONNode nb && nb.IsNothing) return aNothing;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}
		internal abstract void Write(StringBuilder sb);

		static readonly JsonSerializerOptions s_quote = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		internal static string Quote(string s) { return JsonSerializer.Serialize(s ?? "", s_quote); }

		static readonly JsonDocumentOptions s_parse = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		/// <summary>Parses JSON text; null or blank text gives null.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			using (var doc = JsonDocument.Parse(aJSON, s_parse))
				return FromElement(doc.RootElement);
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONClass();
					foreach (var p in e.EnumerateObject()) obj.Add(p.Name, FromElement(p.Value));
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (var item in e.EnumerateArray()) arr.Add(FromElement(item));
					return arr;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Number: return new JSONData(e.GetRawText(), JSONData.Kind.Number);
				case JsonValueKind.True: return new JSONData("true", JSONData.Kind.Bool);
				case JsonValueKind.False: return new JSONData("false", JSONData.Kind.Bool);
				default: return new JSONNull();
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> _list = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index < 0 || index >= _list.Count ? new JSONLazyCreator(this) : _list[index]; }
			set
			{
				if (index < 0 || index >= _list.Count) _list.Add(value);
				else _list[index] = value;
			}
		}
		public override JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this); }
			set { _list.Add(value); }
		}
		public override int Count { get { return _list.Count; } }
		public override void Add(string key, JSONNode item) { _list.Add(item); }
		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= _list.Count) return null;
			var n = _list[index];
			_list.RemoveAt(index);
			return n;
		}
		public override IEnumerable<JSONNode> Childs { get { return _list; } }
		public IEnumerator<JSONNode> GetEnumerator() { return _list.GetEnumerator(); }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				if ((object)_list[i] == null) sb.Append("null"); else _list[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> _items = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string key)
		{
			for (int i = 0; i < _items.Count; i++) if (_items[i].Key == key) return i;
			return -1;
		}

		public override JSONNode this[string key]
		{
			get
			{
				int i = IndexOf(key);
				return i < 0 ? new JSONLazyCreator(this, key) : _items[i].Value;
			}
			set { Add(key, value); }
		}
		public override JSONNode this[int index]
		{
			get { return index < 0 || index >= _items.Count ? null : _items[index].Value; }
			set { if (index >= 0 && index < _items.Count) _items[index] = new KeyValuePair<string, JSONNode>(_items[index].Key, value); }
		}
		public override int Count { get { return _items.Count; } }
		public override void Add(string key, JSONNode item)
		{
			if (string.IsNullOrEmpty(key)) key = Guid.NewGuid().ToString();
			int i = IndexOf(key);
			if (i >= 0) _items[i] = new KeyValuePair<string, JSONNode>(key, item);
			else _items.Add(new KeyValuePair<string, JSONNode>(key, item));
		}
		public override JSONNode Remove(string key)
		{
			int i = IndexOf(key);
			if (i < 0) return null;
			var n = _items[i].Value;
			_items.RemoveAt(i);
			return n;
		}
		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= _items.Count) return null;
			var n = _items[index].Value;
			_items.RemoveAt(index);
			return n;
		}
		public override IEnumerable<JSONNode> Childs
		{
			get { foreach (var p in _items) yield return p.Value; }
		}
		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return _items.GetEnumerator(); }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(Quote(_items[i].Key)).Append(':');
				if ((object)_items[i].Value == null) sb.Append("null"); else _items[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONData : JSONNode
	{
		internal enum Kind { String, Number, Bool }
		string _data;
		Kind _kind;

		public JSONData(string aData) { _data = aData; _kind = Kind.String; }
		internal JSONData(string aData, Kind kind) { _data = aData; _kind = kind; }
		public JSONData(int aData) { AsInt = aData; }
		public JSONData(long aData) { AsLong = aData; }
		public JSONData(float aData) { AsFloat = aData; }
		public JSONData(double aData) { AsDouble = aData; }
		public JSONData(bool aData) { AsBool = aData; }

		public override string Value { get { return _data; } set { _data = value; _kind = Kind.String; } }
		public override int AsInt { get { return base.AsInt; } set { _data = value.ToString(CultureInfo.InvariantCulture); _kind = Kind.Number; } }
		public override long AsLong { get { return base.AsLong; } set { _data = value.ToString(CultureInfo.InvariantCulture); _kind = Kind.Number; } }
		public override float AsFloat { get { return base.AsFloat; } set { _data = value.ToString("R", CultureInfo.InvariantCulture); _kind = Kind.Number; } }
		public override double AsDouble { get { return base.AsDouble; } set { _data = value.ToString("R", CultureInfo.InvariantCulture); _kind = Kind.Number; } }
		public override bool AsBool { get { return base.AsBool; } set { _data = value ? "true" : "false"; _kind = Kind.Bool; } }

		internal override void Write(StringBuilder sb)
		{
			if (_kind == Kind.String) sb.Append(Quote(_data)); else sb.Append(_data);
		}
	}

	/// <summary>A JSON null: equals null, reads as "".</summary>
	internal class JSONNull : JSONNode
	{
		internal override bool IsNothing { get { return true; } }
		internal override void Write(StringBuilder sb) { sb.Append("null"); }
	}

	/// <summary>What a missing key or index reads as: equals null, reads as "" and 0; assigning into it
	/// adds it to the node it was read from.</summary>
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode _node;
		readonly string _key;

		public JSONLazyCreator(JSONNode aNode) { _node = aNode; _key = null; }
		public JSONLazyCreator(JSONNode aNode, string aKey) { _node = aNode; _key = aKey; }

		internal override bool IsNothing { get { return true; } }

		void Set(JSONNode value)
		{
			if (_node == null) return;
			if (_key == null) _node.Add(value); else _node.Add(_key, value);
			_node = null;
		}

		public override JSONNode this[int index]
		{
			get { return new JSONLazyCreator(this); }
			set { var a = new JSONArray(); a.Add(value); Set(a); }
		}
		public override JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this, key); }
			set { var c = new JSONClass(); c.Add(key, value); Set(c); }
		}
		public override void Add(string key, JSONNode item)
		{
			var c = new JSONClass();
			c.Add(key, item);
			Set(c);
		}
		public override void Add(JSONNode item)
		{
			var a = new JSONArray();
			a.Add(item);
			Set(a);
		}
		public override int AsInt { get { return 0; } set { Set(new JSONData(value)); } }
		public override long AsLong { get { return 0; } set { Set(new JSONData(value)); } }
		public override float AsFloat { get { return 0f; } set { Set(new JSONData(value)); } }
		public override double AsDouble { get { return 0.0; } set { Set(new JSONData(value)); } }
		public override bool AsBool { get { return false; } set { Set(new JSONData(value)); } }
		public override JSONArray AsArray { get { var a = new JSONArray(); Set(a); return a; } }
		public override JSONClass AsObject { get { var c = new JSONClass(); Set(c); return c; } }

		internal override void Write(StringBuilder sb) { }
	}
}
