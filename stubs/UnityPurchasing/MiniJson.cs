// Stand-in for Unity IAP's MiniJson (UnityEngine.Purchasing): decodes JSON text into plain objects
// (Dictionary<string, object>, List<object>, string, long or double, bool, null), on System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public static class MiniJson
	{
		/// <summary>Null when the text is not JSON.</summary>
		public static object JsonDecode(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = Convert(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
