// Replacement for MiniJSON: JSON text to and from Dictionary<string,object>/List<object>, parsed with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Read(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(Read(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					if (e.TryGetInt64(out n)) return n;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null) w.WriteNullValue();
			else if (o is string) w.WriteStringValue((string)o);
			else if (o is bool) w.WriteBooleanValue((bool)o);
			else if (o is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry en in (IDictionary)o) { w.WritePropertyName(en.Key.ToString()); Write(w, en.Value); }
				w.WriteEndObject();
			}
			else if (o is IList)
			{
				w.WriteStartArray();
				foreach (object i in (IList)o) Write(w, i);
				w.WriteEndArray();
			}
			else if (o is float) w.WriteNumberValue((float)o);
			else if (o is double || o is decimal) w.WriteNumberValue(Convert.ToDouble(o, CultureInfo.InvariantCulture));
			else if (o is ulong) w.WriteNumberValue((ulong)o);
			else if (o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long) w.WriteNumberValue(Convert.ToInt64(o));
			else w.WriteStringValue(o.ToString());
		}
	}
}
