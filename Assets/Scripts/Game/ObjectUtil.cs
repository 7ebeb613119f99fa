using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>Builds objects from the text fields a game command sends back.</summary>
public static class ObjectUtil
{
	/// <summary>
	/// Reads the fields in order into objects of T: each object takes one text per public instance
	/// field, in the order T declares them, and a new object starts when they are used up. Trailing
	/// texts too few for a whole object are left out.
	/// </summary>
	public static List<T> StringArrayToObject<T>(string[] texts) where T : new()
	{
		List<T> result = new List<T>();
		FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
		if (fields.Length == 0 || texts == null)
		{
			return result;
		}
		Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
		for (int start = 0; start + fields.Length <= texts.Length; start += fields.Length)
		{
			object item = new T();
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i].SetValue(item, FromText(texts[start + i], fields[i].FieldType));
			}
			result.Add((T)item);
		}
		return result;
	}

	private static object FromText(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type.IsEnum)
		{
			return Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture));
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
