// Stand-in for MiniJSON (MiniJSON.Json), written on System.Text.Json. As MiniJSON does, Deserialize
// gives Dictionary<string, object>, List<object>, string, long (whole numbers), double, bool or
// null, and null for text that is not JSON; Serialize writes dictionaries, lists, strings, bools,
// numbers and null, and any other value as its ToString() text.
using System;
using System.Collections;
using System.Collections.Generic;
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
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
				{
					Write(w, obj);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		/// <summary>
		/// A NaN or infinite float or double throws here, where MiniJSON writes its text.
		/// </summary>
		private static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string) w.WriteStringValue((string)v);
			else if (v is bool) w.WriteBooleanValue((bool)v);
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry kv in (IDictionary)v)
				{
					w.WritePropertyName(kv.Key.ToString());
					Write(w, kv.Value);
				}
				w.WriteEndObject();
			}
			else if (v is IList)
			{
				w.WriteStartArray();
				foreach (object item in (IList)v) Write(w, item);
				w.WriteEndArray();
			}
			else if (v is char) w.WriteStringValue(v.ToString());
			else if (v is float) w.WriteNumberValue((float)v);
			else if (v is double || v is decimal) w.WriteNumberValue(Convert.ToDouble(v));
			else if (v is ulong) w.WriteNumberValue((ulong)v);
			else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long) w.WriteNumberValue(Convert.ToInt64(v));
			else w.WriteStringValue(v.ToString());
		}
	}
}
