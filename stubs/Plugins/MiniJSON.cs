// Stand-in for the two MiniJSON scripts (namespace MiniJSON): MiniJSON.JsonEncode/JsonDecode and Json.Serialize/Deserialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	// Older form: objects are Hashtable, arrays ArrayList, numbers double.
	public class MiniJSON
	{
		public static string JsonEncode(object json)
		{
			StringBuilder sb = new StringBuilder();
			return JsonWriter.Write(sb, json) ? sb.ToString() : null;
		}

		// Null when the text is not JSON.
		public static object JsonDecode(string json)
		{
			return JsonReader.Read(json, true);
		}
	}

	// Newer form: objects are Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return JsonReader.Read(json, false);
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			return JsonWriter.Write(sb, obj) ? sb.ToString() : null;
		}
	}

	static class JsonReader
	{
		public static object Read(string json, bool legacy)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement, legacy);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e, bool legacy)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					if (legacy)
					{
						Hashtable h = new Hashtable();
						foreach (JsonProperty p in e.EnumerateObject())
							h[p.Name] = Convert(p.Value, true);
						return h;
					}
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = Convert(p.Value, false);
					return d;
				case JsonValueKind.Array:
					if (legacy)
					{
						ArrayList a = new ArrayList();
						foreach (JsonElement x in e.EnumerateArray())
							a.Add(Convert(x, true));
						return a;
					}
					List<object> l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray())
						l.Add(Convert(x, false));
					return l;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long n;
					if (!legacy && e.TryGetInt64(out n))
						return n;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}

	static class JsonWriter
	{
		// False when the value holds something JSON cannot carry.
		public static bool Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string || value is char || value is Enum)
			{
				WriteString(sb, value.ToString());
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry de in (IDictionary)value)
				{
					if (!first)
						sb.Append(',');
					first = false;
					WriteString(sb, de.Key.ToString());
					sb.Append(':');
					if (!Write(sb, de.Value))
						return false;
				}
				sb.Append('}');
			}
			else if (value is IList)
			{
				sb.Append('[');
				bool first = true;
				foreach (object x in (IList)value)
				{
					if (!first)
						sb.Append(',');
					first = false;
					if (!Write(sb, x))
						return false;
				}
				sb.Append(']');
			}
			else if (IsNumber(value))
			{
				double d = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
				if (double.IsNaN(d) || double.IsInfinity(d))
					return false;
				// A float is written as the float it is (0.3f as 0.3), other numbers as doubles.
				sb.Append(value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
			}
			else
			{
				// Any other type makes the whole call give null in this stub, whereas MiniJSON's
				// Json.Serialize writes such a value as its ToString() text in quotes.
				return false;
			}
			return true;
		}

		static bool IsNumber(object v)
		{
			return v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint
				|| v is long || v is ulong || v is float || v is double || v is decimal;
		}

		// Quotes and backslashes escaped; characters outside 32..126 written as \uXXXX.
		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c >= 32 && c <= 126)
							sb.Append(c);
						else
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						break;
				}
			}
			sb.Append('"');
		}
	}
}
