// Stands in for the Unity engine's JsonUtility: JSON to and from an object's serialized fields (public ones
// and [SerializeField] ones, not [NonSerialized]); the top level must be an object, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (type.IsArray || type.IsPrimitive || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			}
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			using JsonDocument doc = JsonDocument.Parse(json);
			if (doc.RootElement.ValueKind != JsonValueKind.Object)
			{
				throw new ArgumentException("JSON must represent an object type.");
			}
			return Read(doc.RootElement, type);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields are picked by their own attributes alone, so a field whose class type
					// lacks [Serializable] is still read and written here, unlike the engine,
					// which skips such fields.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
					{
						yield return f;
					}
				}
			}
		}

		static void Fill(JsonElement e, object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (e.TryGetProperty(f.Name, out JsonElement v))
				{
					f.SetValue(target, Read(v, f.FieldType));
				}
			}
		}

		static object Read(JsonElement e, Type type)
		{
			if (e.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
			if (type == typeof(bool))
			{
				return e.ValueKind == JsonValueKind.True;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, e.GetInt64());
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type el = type.GetElementType();
				Array arr = Array.CreateInstance(el, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					arr.SetValue(Read(item, el), i++);
				}
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(Read(item, type.GetGenericArguments()[0]));
				}
				return list;
			}
			object target = Activator.CreateInstance(type, true);
			Fill(e, target);
			return target;
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return "";
			}
			StringBuilder b = new StringBuilder();
			using (Utf8JsonWriterAdapter w = new Utf8JsonWriterAdapter(b, prettyPrint))
			{
				WriteObject(w.Writer, obj);
			}
			return b.ToString();
		}

		static void WriteObject(Utf8JsonWriter w, object obj)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				w.WritePropertyName(f.Name);
				Write(w, f.GetValue(obj), f.FieldType);
			}
			w.WriteEndObject();
		}

		static void Write(Utf8JsonWriter w, object v, Type type)
		{
			switch (v)
			{
				case null when type == typeof(string):
					w.WriteStringValue("");
					return;
				// Any null field that is not a string is written as JSON null here, while the
				// engine writes a null list or array as [] and a null serializable class as an
				// object of default field values.
				case null:
					w.WriteNullValue();
					return;
				case string s:
					w.WriteStringValue(s);
					return;
				case bool flag:
					w.WriteBooleanValue(flag);
					return;
				case Enum en:
					w.WriteNumberValue(Convert.ToInt64(en, CultureInfo.InvariantCulture));
					return;
				case float fl:
					w.WriteNumberValue(fl);
					return;
				case double d:
					w.WriteNumberValue(d);
					return;
				case IConvertible c when type.IsPrimitive:
					w.WriteNumberValue(c.ToInt64(CultureInfo.InvariantCulture));
					return;
				case IList list:
					w.WriteStartArray();
					foreach (object item in list)
					{
						Write(w, item, item?.GetType() ?? typeof(object));
					}
					w.WriteEndArray();
					return;
				default:
					WriteObject(w, v);
					return;
			}
		}

		sealed class Utf8JsonWriterAdapter : IDisposable
		{
			readonly System.IO.MemoryStream stream = new System.IO.MemoryStream();
			readonly StringBuilder target;

			public Utf8JsonWriterAdapter(StringBuilder target, bool pretty)
			{
				this.target = target;
				Writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
			}

			public Utf8JsonWriter Writer { get; }

			public void Dispose()
			{
				Writer.Flush();
				target.Append(Encoding.UTF8.GetString(stream.ToArray()));
				Writer.Dispose();
			}
		}
	}
}
