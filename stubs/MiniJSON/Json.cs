// Stand-in for the MiniJSON library: Json.Deserialize/Serialize with Hashtable/ArrayList, the parsing handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Gives Hashtable, ArrayList, string, long, double, bool or null; null when the text is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { using (JsonDocument doc = JsonDocument.Parse(json)) return FromElement(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = FromElement(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(FromElement(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(Plain(obj));
		}

		// Non-generic dictionaries and lists become ones System.Text.Json writes as objects and arrays.
		static object Plain(object o)
		{
			if (o is IDictionary d)
			{
				Dictionary<string, object> r = new Dictionary<string, object>();
				foreach (DictionaryEntry x in d) r[x.Key.ToString()] = Plain(x.Value);
				return r;
			}
			if (o is IList l)
			{
				List<object> r = new List<object>();
				foreach (object x in l) r.Add(Plain(x));
				return r;
			}
			return o;
		}
	}
}
