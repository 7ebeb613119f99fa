using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Options a table is created with (CreateOnAsyncOption). The tables parse at once, so yield_point
/// is kept only as given.
/// </summary>
public class MasterCreateOption
{
	public int yield_point;
	public Func<object> getBundle;
	public MotionData motionData;
}

/// <summary>A table GlobalResourceLoader.LoadSystemData can fill from a file of its own.</summary>
public interface IMasterTable
{
	bool create(byte[] bytes, int length);
}

/// <summary>
/// A master data table: parses a file written by tools/masterdata (see MasterReader), keeps its
/// rows in elements and finds them by the first column of the file. A miss returns null.
/// </summary>
public class MasterTable<TSelf, TElement> : IMasterTable where TSelf : MasterTable<TSelf, TElement>, new() where TElement : class, new()
{
	public MasterCreateOption createOption = new MasterCreateOption();
	public TElement[] elements = new TElement[0];
	private Dictionary<object, List<TElement>> index = new Dictionary<object, List<TElement>>();
	private object[] rowKeys = new object[0];

	public static TSelf CreateOnAsyncOption(int yield_point)
	{
		var table = new TSelf();
		table.createOption.yield_point = yield_point;
		return table;
	}

	public int element_count
	{
		get { return elements.Length; }
	}

	public TElement[] Elements
	{
		get { return elements; }
	}

	public virtual bool create(byte[] bytes, int length)
	{
		List<object> keys;
		TElement[] rows = MasterReader.Read<TElement>(bytes, length, out keys);
		if (rows == null)
		{
			return false;
		}
		SetElements(rows, keys);
		return true;
	}

	public bool Create(byte[] bytes, int length)
	{
		return create(bytes, length);
	}

	/// <summary>Replaces the rows; keys[i] is the find key of rows[i] (null keys are not indexed).</summary>
	protected void SetElements(TElement[] rows, IList<object> keys)
	{
		elements = rows;
		rowKeys = new object[rows.Length];
		index.Clear();
		for (int i = 0; i < rows.Length; i++)
		{
			OnElementLoaded(rows[i]);
			object key = MasterReader.NormalizeKey(keys[i]);
			rowKeys[i] = key;
			if (key == null)
			{
				continue;
			}
			List<TElement> list;
			if (!index.TryGetValue(key, out list))
			{
				list = new List<TElement>();
				index.Add(key, list);
			}
			list.Add(rows[i]);
		}
	}

	/// <summary>Called for each row after parsing, where a table fills derived fields.</summary>
	protected virtual void OnElementLoaded(TElement element)
	{
	}

	/// <summary>The find key of the row at an index of elements.</summary>
	protected object KeyAt(int index)
	{
		return rowKeys[index];
	}

	protected TElement FindKey(object key)
	{
		List<TElement> list;
		return key != null && index.TryGetValue(MasterReader.NormalizeKey(key), out list) ? list[0] : null;
	}

	protected List<TElement> FindKeyList(object key)
	{
		List<TElement> list;
		return index.TryGetValue(MasterReader.NormalizeKey(key), out list) ? new List<TElement>(list) : new List<TElement>();
	}

	protected TElement[] FindKeyArray(object key)
	{
		return FindKeyList(key).ToArray();
	}

	/// <summary>The rows whose public field column holds the value.</summary>
	protected TElement[] FindByColumn(string column, object value)
	{
		Predicate<TElement> match = ColumnMatch(column, value);
		return match == null ? new TElement[0] : Array.FindAll(elements, match);
	}

	/// <summary>Accepts the rows whose public field column holds the value; null when there is no such field.</summary>
	private static Predicate<TElement> ColumnMatch(string column, object value)
	{
		FieldInfo field = typeof(TElement).GetField(column, BindingFlags.Public | BindingFlags.Instance);
		if (field == null)
		{
			return null;
		}
		object key = MasterReader.NormalizeKey(value);
		return row => Equals(MasterReader.NormalizeKey(field.GetValue(row)), key);
	}

	public TElement find(long key)
	{
		return FindKey(key);
	}

	public TElement find(string key)
	{
		return FindKey(key);
	}

	public TElement Find(long key)
	{
		return FindKey(key);
	}

	/// <summary>Find by an enum value (its number).</summary>
	public TElement find(Enum key)
	{
		return FindKey(key);
	}

	public TElement Find(Enum key)
	{
		return FindKey(key);
	}

	public TElement Find(string key)
	{
		return FindKey(key);
	}

	public TElement GetElement(long key)
	{
		return FindKey(key);
	}

	public TElement GetElement(string key)
	{
		return FindKey(key);
	}

	public bool IsExist(long key)
	{
		return FindKey(key) != null;
	}

	/// <summary>The first row whose public field column holds the value (null when none).</summary>
	public TElement RowData(string column, object value)
	{
		Predicate<TElement> match = ColumnMatch(column, value);
		return match == null ? null : Array.Find(elements, match);
	}

	public List<TElement> FindAll(Predicate<TElement> match)
	{
		return Array.FindAll(elements, match).ToList();
	}

	/// <summary>The first row the match accepts (null when none).</summary>
	public TElement find(Predicate<TElement> match)
	{
		return Array.Find(elements, match);
	}

	public List<TElement> FindAll()
	{
		return new List<TElement>(elements);
	}
}

/// <summary>The validity window of a row: an open start or end (no value) sets no limit; the end is excluded.</summary>
internal static class MasterPeriod
{
	public static bool Contains(DateTime? start, DateTime? end, DateTime now)
	{
		return (!start.HasValue || start.Value <= now) && (!end.HasValue || now < end.Value);
	}
}

internal static class MasterArrayExtension
{
	public static List<T> ToList<T>(this T[] array)
	{
		return new List<T>(array);
	}
}

/// <summary>
/// Reads a table file: header (FileDataInputStream), record count, columns (name and type code),
/// then each record's values in column order. A column is stored into the element's public field
/// or property of the same name, converted to its type; columns the element lacks are skipped.
/// </summary>
public static class MasterReader
{
	public const byte TYPE_BYTE = 1;
	public const byte TYPE_SHORT = 2;
	public const byte TYPE_INT = 3;
	public const byte TYPE_LONG = 4;
	public const byte TYPE_FLOAT = 5;
	public const byte TYPE_DOUBLE = 6;
	public const byte TYPE_BOOL = 7;
	public const byte TYPE_STRING = 8;
	public const byte TYPE_INT_ARRAY = 9;
	public const byte TYPE_STRING_ARRAY = 10;

	public static T[] Read<T>(byte[] bytes, int length, out List<object> keys) where T : class, new()
	{
		keys = new List<object>();
		if (bytes == null || length > bytes.Length)
		{
			return null;
		}
		byte[] data = bytes;
		if (length < bytes.Length)
		{
			data = new byte[length];
			Array.Copy(bytes, data, length);
		}
		return Read<T>(new FileDataInputStream(data), out keys);
	}

	public static T[] Read<T>(FileDataInputStream stream, out List<object> keys) where T : class, new()
	{
		keys = new List<object>();
		try
		{
			stream.readHeader();
			int count = stream.readInt();
			int columnCount = stream.readByte();
			var names = new string[columnCount];
			var types = new byte[columnCount];
			var members = new MemberInfo[columnCount][];
			for (int c = 0; c < columnCount; c++)
			{
				names[c] = stream.readUtf8Len1();
				types[c] = stream.readByte();
				members[c] = FindPath(typeof(T), names[c]);
			}
			var rows = new T[count];
			for (int i = 0; i < count; i++)
			{
				if (!stream.seekElementAt(i))
				{
					return null;
				}
				var row = new T();
				object key = null;
				for (int c = 0; c < columnCount; c++)
				{
					object value = ReadValue(stream, types[c]);
					if (c == 0)
					{
						key = value;
					}
					Store(row, members[c], value);
				}
				rows[i] = row;
				keys.Add(key);
			}
			return rows;
		}
		catch (Exception e) when (e is System.IO.EndOfStreamException || e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
		{
			UnityEngine.Debug.LogWarning("master data parse failed (" + typeof(T).Name + "): " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// The members a column name leads to: "a" is the field a, "a.b" the field b of the object in
	/// field a (made when null), or of each object of the array in field a (an array column, one
	/// value an object). Null when the element has no such member.
	/// </summary>
	private static MemberInfo[] FindPath(Type type, string name)
	{
		string[] parts = name.Split('.');
		var path = new MemberInfo[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			path[i] = FindMember(type, parts[i]);
			if (path[i] == null)
			{
				return null;
			}
			type = MemberType(path[i]);
			type = type.IsArray ? type.GetElementType() : type;
		}
		return path;
	}

	private static Type MemberType(MemberInfo member)
	{
		var field = member as FieldInfo;
		return field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
	}

	/// <summary>The public field or property of the name, the most derived class's first.</summary>
	private static MemberInfo FindMember(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			MemberInfo member = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
			if (member != null)
			{
				return member;
			}
		}
		return null;
	}

	public static object ReadValue(DataInputStream s, byte type)
	{
		switch (type)
		{
			case TYPE_BYTE: return s.readByte();
			case TYPE_SHORT: return s.readShort();
			case TYPE_INT: return s.readInt();
			case TYPE_LONG: return s.readLong();
			case TYPE_FLOAT: return s.readFloat();
			case TYPE_DOUBLE: return s.readDouble();
			case TYPE_BOOL: return s.readBool();
			case TYPE_STRING: return s.readUtf8();
			case TYPE_INT_ARRAY:
			{
				var a = new int[(ushort)s.readShort()];
				for (int i = 0; i < a.Length; i++) a[i] = s.readInt();
				return a;
			}
			case TYPE_STRING_ARRAY:
			{
				var a = new string[(ushort)s.readShort()];
				for (int i = 0; i < a.Length; i++) a[i] = s.readUtf8();
				return a;
			}
		}
		throw new FormatException("unknown column type " + type);
	}

	private static void Store(object row, MemberInfo[] path, object value)
	{
		if (path == null)
		{
			return;
		}
		Store(row, path, 0, value);
	}

	/// <summary>
	/// Sets the member path[depth..] of row. Each inner object is written back into its holder, so
	/// a value-type member (a Vector3 read as "a.x", "a.y", "a.z") keeps what was set in its copy.
	/// </summary>
	private static void Store(object row, MemberInfo[] path, int depth, object value)
	{
		if (depth == path.Length - 1)
		{
			SetMember(row, path[depth], Convert(value, MemberType(path[depth])));
			return;
		}
		Type type = MemberType(path[depth]);
		var values = value as Array;
		if (type.IsArray && values != null)
		{
			// "a.b" of an array of objects: value i goes to field b of element i (made when missing).
			var items = (Array)GetMember(row, path[depth]);
			if (items == null || items.Length < values.Length)
			{
				var grown = Array.CreateInstance(type.GetElementType(), values.Length);
				if (items != null)
				{
					Array.Copy(items, grown, items.Length);
				}
				items = grown;
			}
			for (int i = 0; i < values.Length; i++)
			{
				object item = items.GetValue(i) ?? Activator.CreateInstance(type.GetElementType());
				Store(item, path, depth + 1, values.GetValue(i));
				items.SetValue(item, i);
			}
			SetMember(row, path[depth], items);
			return;
		}
		object inner = GetMember(row, path[depth]) ?? Activator.CreateInstance(type);
		Store(inner, path, depth + 1, value);
		SetMember(row, path[depth], inner);
	}

	private static object GetMember(object row, MemberInfo member)
	{
		var field = member as FieldInfo;
		return field != null ? field.GetValue(row) : ((PropertyInfo)member).GetValue(row);
	}

	private static void SetMember(object row, MemberInfo member, object value)
	{
		var field = member as FieldInfo;
		if (field != null)
		{
			field.SetValue(row, value);
		}
		else if (((PropertyInfo)member).CanWrite)
		{
			((PropertyInfo)member).SetValue(row, value);
		}
	}

	/// <summary>Converts a column value to a field type (numbers, enums, bool, text, arrays, lists, a Vector3 from x|y|z, a rotation from its angles x|y|z, a time or a span from its text; a blank time is none).</summary>
	public static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
		{
			return value;
		}
		Type nullable = Nullable.GetUnderlyingType(type);
		if (nullable != null)
		{
			return "".Equals(value) ? null : Convert(value, nullable);
		}
		if (type.IsEnum)
		{
			return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, System.Convert.ToInt64(value));
		}
		var array = value as Array;
		if (array != null && type == typeof(UnityEngine.Vector3) && array.Length == 3)
		{
			return new UnityEngine.Vector3(System.Convert.ToSingle(array.GetValue(0)), System.Convert.ToSingle(array.GetValue(1)), System.Convert.ToSingle(array.GetValue(2)));
		}
		if (array != null && type == typeof(UnityEngine.Quaternion) && array.Length == 3)
		{
			return UnityEngine.Quaternion.Euler(System.Convert.ToSingle(array.GetValue(0)), System.Convert.ToSingle(array.GetValue(1)), System.Convert.ToSingle(array.GetValue(2)));
		}
		if (value is string && type == typeof(DateTime))
		{
			return ((string)value).Length == 0 ? default(DateTime) : DateTime.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
		}
		if (value is string && type == typeof(TimeSpan))
		{
			return ((string)value).Length == 0 ? default(TimeSpan) : TimeSpan.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
		}
		if (array != null)
		{
			Type item = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (item == null)
			{
				throw new InvalidCastException("column array into " + type.Name);
			}
			var converted = Array.CreateInstance(item, array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				converted.SetValue(Convert(array.GetValue(i), item), i);
			}
			return type.IsArray ? converted : Activator.CreateInstance(type, converted);
		}
		if (type == typeof(string))
		{
			return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Find keys: whole numbers (and enums) compare as long, text as text.</summary>
	public static object NormalizeKey(object key)
	{
		if (key == null || key is string)
		{
			return key;
		}
		if (key is Enum || key is byte || key is sbyte || key is short || key is ushort || key is int || key is uint || key is long)
		{
			return System.Convert.ToInt64(key);
		}
		return key;
	}
}
