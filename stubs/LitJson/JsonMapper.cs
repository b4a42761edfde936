// Stand-in for LitJson's LitJson.JsonMapper (LitJSON is not served by the registry): reads JSON text
// through System.Text.Json into a JsonData, or into an object's public fields and properties (as LitJson),
// and writes a value as JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	/// <summary>
	/// ToJson goes through System.Text.Json, which by default writes public properties only, where
	/// LitJson's ToJson also writes public fields.
	/// </summary>
	public class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			// LitJson takes raw control characters (line breaks) inside strings, as the saved master data has them.
			StringBuilder text = new StringBuilder(json.Length);
			bool inString = false, escaped = false;
			foreach (char c in json) {
				if (inString && c < ' ') {
					text.Append("\\u").Append(((int)c).ToString("x4"));
					continue;
				}
				if (escaped) escaped = false;
				else if (c == '\\') escaped = true;
				else if (c == '"') inString = !inString;
				text.Append(c);
			}
			using (JsonDocument document = JsonDocument.Parse(text.ToString())) {
				return Read(document.RootElement);
			}
		}

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		public static T ToObject<T>(string json)
		{
			return (T)ReadValue(typeof(T), ToObject(json));
		}

		static JsonData Read(JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				OrderedDictionary<string, JsonData> obj = new OrderedDictionary<string, JsonData>();
				foreach (JsonProperty property in element.EnumerateObject()) obj[property.Name] = Read(property.Value);
				return new JsonData(obj);
			case JsonValueKind.Array:
				List<JsonData> list = new List<JsonData>();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(Read(item));
				return new JsonData(list);
			case JsonValueKind.String:
				return new JsonData(element.GetString());
			case JsonValueKind.Number:
				if (element.TryGetInt32(out int i)) return new JsonData(i);
				if (element.TryGetInt64(out long l)) return new JsonData(l);
				return new JsonData(element.GetDouble());
			case JsonValueKind.True:
			case JsonValueKind.False:
				return new JsonData(element.GetBoolean());
			default:
				return null;
			}
		}

		// Fills string, number and bool members, lists and nested objects; keys that name no member are skipped.
		static object ReadValue(Type type, JsonData data)
		{
			if (data == null) return null;
			if (type == typeof(string)) return data.ToString();
			if (type.IsPrimitive) return Convert.ChangeType(data.value, type);
			object instance = Activator.CreateInstance(type);
			if (instance is IList list) {
				foreach (JsonData item in (List<JsonData>)data.value) list.Add(ReadValue(type.GetGenericArguments()[0], item));
				return list;
			}
			foreach (KeyValuePair<string, JsonData> pair in (OrderedDictionary<string, JsonData>)data.value) {
				PropertyInfo property = type.GetProperty(pair.Key);
				FieldInfo field = type.GetField(pair.Key);
				if (property != null && property.CanWrite) property.SetValue(instance, ReadValue(property.PropertyType, pair.Value));
				else if (field != null) field.SetValue(instance, ReadValue(field.FieldType, pair.Value));
			}
			return instance;
		}
	}
}
