// Replacement for the Photon wire protocol: one JSON object per line, every parameter value tagged with its .NET type; shared by the client peer and the server stand-in (no UnityEngine here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Encode writes a message as one line: "params" (a Dictionary&lt;byte,object&gt;) becomes
	/// {"code":{"t":TYPE,"v":VALUE},...}; any other top-level value is written as plain JSON.
	/// Decode reads a line back: "params" as Dictionary&lt;byte,object&gt;, other numbers as long.
	/// </summary>
	public static class WireFormat
	{
		public static string Encode(Dictionary<string, object> message)
		{
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> kv in message)
				{
					w.WritePropertyName(kv.Key);
					if (kv.Key == "params") WriteParams(w, (Dictionary<byte, object>)kv.Value);
					else if (kv.Value == null) w.WriteNullValue();
					else if (kv.Value is string) w.WriteStringValue((string)kv.Value);
					else if (kv.Value is bool) w.WriteBooleanValue((bool)kv.Value);
					else w.WriteNumberValue(Convert.ToInt64(kv.Value));
				}
				w.WriteEndObject();
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static Dictionary<string, object> Decode(string line)
		{
			Dictionary<string, object> m = new Dictionary<string, object>();
			using (JsonDocument doc = JsonDocument.Parse(line))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement e = p.Value;
					if (p.Name == "params") m[p.Name] = e.ValueKind == JsonValueKind.Null ? null : ReadParams(e);
					else if (e.ValueKind == JsonValueKind.String) m[p.Name] = e.GetString();
					else if (e.ValueKind == JsonValueKind.Number) m[p.Name] = e.GetInt64();
					else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) m[p.Name] = e.GetBoolean();
					else m[p.Name] = null;
				}
			}
			return m;
		}

		static void WriteParams(Utf8JsonWriter w, Dictionary<byte, object> ps)
		{
			w.WriteStartObject();
			if (ps != null)
				foreach (KeyValuePair<byte, object> kv in ps) { w.WritePropertyName(kv.Key.ToString()); WriteValue(w, kv.Value); }
			w.WriteEndObject();
		}

		static Dictionary<byte, object> ReadParams(JsonElement e)
		{
			Dictionary<byte, object> ps = new Dictionary<byte, object>();
			foreach (JsonProperty p in e.EnumerateObject()) ps[byte.Parse(p.Name)] = ReadValue(p.Value);
			return ps;
		}

		static void WriteValue(Utf8JsonWriter w, object o)
		{
			w.WriteStartObject();
			w.WritePropertyName("t");
			if (o == null) { w.WriteStringValue("null"); w.WritePropertyName("v"); w.WriteNullValue(); }
			else if (o is int) { w.WriteStringValue("int"); w.WriteNumber("v", (int)o); }
			else if (o is long) { w.WriteStringValue("long"); w.WriteNumber("v", (long)o); }
			else if (o is byte) { w.WriteStringValue("byte"); w.WriteNumber("v", (byte)o); }
			else if (o is short) { w.WriteStringValue("short"); w.WriteNumber("v", (short)o); }
			else if (o is float) { w.WriteStringValue("float"); w.WriteNumber("v", (float)o); }
			else if (o is double) { w.WriteStringValue("double"); w.WriteNumber("v", (double)o); }
			else if (o is bool) { w.WriteStringValue("bool"); w.WriteBoolean("v", (bool)o); }
			else if (o is string) { w.WriteStringValue("string"); w.WriteString("v", (string)o); }
			else if (o is int[])
			{
				w.WriteStringValue("int[]"); w.WriteStartArray("v");
				foreach (int i in (int[])o) w.WriteNumberValue(i);
				w.WriteEndArray();
			}
			else if (o is string[])
			{
				w.WriteStringValue("string[]"); w.WriteStartArray("v");
				foreach (string s in (string[])o) w.WriteStringValue(s);
				w.WriteEndArray();
			}
			else if (o is System.Collections.Hashtable)
			{
				w.WriteStringValue("Hashtable"); w.WriteStartArray("v");
				foreach (DictionaryEntry en in (System.Collections.Hashtable)o) { w.WriteStartArray(); WriteValue(w, en.Key); WriteValue(w, en.Value); w.WriteEndArray(); }
				w.WriteEndArray();
			}
			else if (o is Dictionary<byte, object>) { w.WriteStringValue("Dictionary"); w.WritePropertyName("v"); WriteParams(w, (Dictionary<byte, object>)o); }
			else throw new NotSupportedException("WireFormat cannot send a " + o.GetType());
			w.WriteEndObject();
		}

		static object ReadValue(JsonElement e)
		{
			JsonElement v = e.GetProperty("v");
			switch (e.GetProperty("t").GetString())
			{
				case "int": return v.GetInt32();
				case "long": return v.GetInt64();
				case "byte": return v.GetByte();
				case "short": return v.GetInt16();
				case "float": return v.GetSingle();
				case "double": return v.GetDouble();
				case "bool": return v.GetBoolean();
				case "string": return v.GetString();
				case "int[]":
					List<int> ints = new List<int>();
					foreach (JsonElement i in v.EnumerateArray()) ints.Add(i.GetInt32());
					return ints.ToArray();
				case "string[]":
					List<string> strs = new List<string>();
					foreach (JsonElement i in v.EnumerateArray()) strs.Add(i.GetString());
					return strs.ToArray();
				case "Hashtable":
					// A Photon Hashtable is read back as a plain System.Collections.Hashtable, so
					// a cast to the Photon type fails on the receiving side; Photon's protocol
					// keeps that type.
					System.Collections.Hashtable h = new System.Collections.Hashtable();
					foreach (JsonElement pair in v.EnumerateArray()) h[ReadValue(pair[0])] = ReadValue(pair[1]);
					return h;
				case "Dictionary": return ReadParams(v);
				default: return null;
			}
		}
	}
}
