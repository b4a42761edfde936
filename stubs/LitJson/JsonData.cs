// Stand-in for LitJson's LitJson.JsonData (LitJSON is not served by the registry): a parsed JSON value
// (object with its keys in order, array, string, int, long, double or bool; JSON null is a null reference),
// with the members the game reads. Built by JsonMapper through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
	public class JsonData : IDictionary
	{
		// OrderedDictionary<string, JsonData>, List<JsonData>, string, int, long, double or bool
		internal object value;

		internal JsonData(object value)
		{
			this.value = value;
		}

		OrderedDictionary<string, JsonData> Object
		{
			get { return (OrderedDictionary<string, JsonData>)value; }
		}

		public int Count
		{
			get { return ((ICollection)value).Count; }
		}

		public ICollection<string> Keys
		{
			get { return Object.Keys; }
		}

		public JsonData this[string key]
		{
			get { return Object[key]; }
		}

		// An object is indexed by position too, in its key order.
		public JsonData this[int index]
		{
			get { return value is List<JsonData> list ? list[index] : Object.GetAt(index).Value; }
		}

		// Numbers may come as JSON strings ("12") as well as numbers.
		public static explicit operator int(JsonData data)
		{
			return Convert.ToInt32(data.value);
		}

		// A string gives its raw text, a number or bool its own text (as LitJson).
		public override string ToString()
		{
			if (value is List<JsonData>) return "JsonData array";
			if (value is IDictionary) return "JsonData object";
			return value.ToString();
		}

		IDictionary Dictionary
		{
			get { return (IDictionary)value; }
		}

		object IDictionary.this[object key]
		{
			get { return Dictionary[key]; }
			set { Dictionary[key] = value; }
		}
		ICollection IDictionary.Keys { get { return Dictionary.Keys; } }
		ICollection IDictionary.Values { get { return Dictionary.Values; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		bool IDictionary.IsFixedSize { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		void IDictionary.Add(object key, object value) { Dictionary.Add(key, value); }
		void IDictionary.Clear() { Dictionary.Clear(); }
		bool IDictionary.Contains(object key) { return Dictionary.Contains(key); }
		void IDictionary.Remove(object key) { Dictionary.Remove(key); }
		void ICollection.CopyTo(Array array, int index) { Dictionary.CopyTo(array, index); }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return Dictionary.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return Dictionary.GetEnumerator(); }
	}
}
