// A stand-in for the MiniJSON decoder: JsonDecode hands on to Newtonsoft.Json and gives ArrayList,
// Hashtable, string, double, bool or null, as the game's code reads them.
using System.Collections;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
	public static object JsonDecode(string json)
	{
		try
		{
			return Convert(JToken.Parse(json));
		}
		catch (Newtonsoft.Json.JsonException)
		{
			return null;
		}
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in token)
					list.Add(Convert(item));
				return list;
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty p in ((JObject)token).Properties())
					table[p.Name] = Convert(p.Value);
				return table;
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Boolean:
				return token.Value<bool>();
			case JTokenType.Null:
				return null;
			default:
				return token.ToString();
		}
	}
}
