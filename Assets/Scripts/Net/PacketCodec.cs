/*
 * Turns packet objects into bytes and back by reflection, with no per-packet code. LoadClasses
 * scans the packet assembly once, on the first ResponseClassesOf or RequestClassesOf call, and
 * maps each wire type to the classes marked with it. Frame and ReadFrame put the 8-byte header
 * around a body or take it off. Encode and Decode walk FieldsOf for a type, and WriteValue and
 * ReadValue recurse into nested objects, lists and nullables. The field, attribute and class
 * caches are static and shared by every caller.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Turns packets into bytes and back by reflection. A frame is [int packetType][int bodyLength][body];
/// numbers are big-endian with the sizes of Avabel.BinaryNullStream (bool 4, byte 1, short 2,
/// int 4, float 4, long 8, double 8, string = 2-byte length + UTF-8, Vector3 = three floats,
/// SeatNo = its int).
/// The body is the packet's public instance fields in declaration order, base class first:
/// enums as their underlying type, DateTime as long ticks, T? and classes/structs behind a 4-byte
/// present flag, arrays and List&lt;T&gt; behind an int count (-1 for null).
/// </summary>
public static class PacketCodec
{
	/// <summary>
	/// Two 4-byte big-endian ints: the wire type, then the body length.
	/// </summary>
	public const int HeaderSize = 8;

	/// <summary>
	/// These caches are concurrent because GetOrAdd may be reached from several threads; its
	/// factory can run twice for one key, but both runs give the same result.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();
	private static readonly ConcurrentDictionary<Type, PacketAttribute> attributeCache = new ConcurrentDictionary<Type, PacketAttribute>();
	/// <summary>
	/// Both maps stay null until LoadClasses fills them. requestClasses is assigned first, so a
	/// non-null responseClasses means both are ready.
	/// </summary>
	private static Dictionary<PacketType, Type[]> responseClasses;
	private static Dictionary<PacketType, Type[]> requestClasses;
	private static readonly object classLock = new object();

	#region packet classes

	private static PacketAttribute AttributeOf(Type packetClass)
	{
		// Inherited attributes count, so a subclass of a marked class carries its base's wire
		// type. A null answer for an unmarked class is cached as well.
		return attributeCache.GetOrAdd(packetClass, t => t.GetCustomAttribute<PacketAttribute>(true));
	}

	/// <summary>
	/// Wire type of a packet class, from its [Packet] attribute.
	/// </summary>
	public static PacketType TypeOf(Type packetClass)
	{
		PacketAttribute attribute = AttributeOf(packetClass);
		if (attribute == null)
		{
			throw new InvalidOperationException(packetClass.FullName + " has no [Packet] attribute");
		}
		return attribute.type;
	}

	/// <summary>
	/// The response classes a request waits for, from its [Packet] attribute.
	/// </summary>
	public static Type[] RepliesOf(Type requestClass)
	{
		PacketAttribute attribute = AttributeOf(requestClass);
		// An unmarked class gives an empty array, never null.
		return attribute != null ? attribute.replies : Type.EmptyTypes;
	}

	/// <summary>
	/// Response classes that carry the given wire type.
	/// </summary>
	public static Type[] ResponseClassesOf(PacketType type)
	{
		LoadClasses();
		Type[] found;
		// An unknown wire type gives an empty array, never null.
		return responseClasses.TryGetValue(type, out found) ? found : Type.EmptyTypes;
	}

	/// <summary>
	/// Request classes that carry the given wire type.
	/// </summary>
	public static Type[] RequestClassesOf(PacketType type)
	{
		LoadClasses();
		Type[] found;
		return requestClasses.TryGetValue(type, out found) ? found : Type.EmptyTypes;
	}

	private static void LoadClasses()
	{
		lock (classLock)
		{
			// Under the lock, only the first caller builds the maps; later callers wait for it and
			// then return.
			if (responseClasses != null)
			{
				return;
			}
			Type[] types;
			try
			{
				// GetTypes throws when some types fail to load; the fallback keeps the ones that
				// did load.
				types = typeof(ResponsePacket).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}
			// Sorting by full name fixes the order inside each wire type's array, so callers that
			// take classes[0] always get the same class. For example, if A.X and B.Y share a type,
			// A.X comes first.
			IEnumerable<Type> marked = types.Where(t => t.IsClass && !t.IsAbstract && AttributeOf(t) != null).OrderBy(t => t.FullName, StringComparer.Ordinal);
			requestClasses = marked.Where(t => typeof(RequestPacket).IsAssignableFrom(t)).GroupBy(t => TypeOf(t)).ToDictionary(g => g.Key, g => g.ToArray());
			responseClasses = marked.Where(t => typeof(ResponsePacket).IsAssignableFrom(t)).GroupBy(t => TypeOf(t)).ToDictionary(g => g.Key, g => g.ToArray());
		}
	}

	#endregion

	#region frames

	public static byte[] Frame(PacketType type, byte[] body)
	{
		byte[] frame = new byte[HeaderSize + body.Length];
		// Big-endian: type 5 with a 3-byte body gives 00 00 00 05 00 00 00 03, then the body.
		BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(frame, 0, 4), (int)type);
		BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(frame, 4, 4), body.Length);
		Buffer.BlockCopy(body, 0, frame, HeaderSize, body.Length);
		return frame;
	}

	/// <summary>
	/// Reads one whole frame; false when the stream ends first.
	/// </summary>
	public static bool ReadFrame(Stream stream, out PacketType type, out byte[] body)
	{
		type = default(PacketType);
		body = null;
		byte[] header = new byte[HeaderSize];
		if (!ReadFully(stream, header))
		{
			return false;
		}
		type = (PacketType)BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(header, 0, 4));
		int length = BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(header, 4, 4));
		// A negative length throws, while a stream that simply ends early returns false.
		if (length < 0)
		{
			throw new InvalidDataException("negative body length " + length);
		}
		body = new byte[length];
		return ReadFully(stream, body);
	}

	private static bool ReadFully(Stream stream, byte[] buffer)
	{
		int offset = 0;
		while (offset < buffer.Length)
		{
			// Stream.Read may return fewer bytes than asked for, so the loop keeps reading until
			// the buffer is full or the stream ends.
			int read = stream.Read(buffer, offset, buffer.Length - offset);
			if (read <= 0)
			{
				return false;
			}
			offset += read;
		}
		return true;
	}

	#endregion

	#region body

	/// <summary>
	/// The public instance fields sent for a type, base class first, each class in declaration order.
	/// </summary>
	public static FieldInfo[] FieldsOf(Type type)
	{
		return fieldCache.GetOrAdd(type, t =>
		{
			List<Type> chain = new List<Type>();
			// Each base class is inserted at the front, so class B : A gives [A, B]; the walk
			// stops at object or ValueType.
			for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
			{
				chain.Insert(0, c);
			}
			// DeclaredOnly lists each field once, under the class that declares it. Sorting by
			// metadata token gives declaration order, and [NonSerialized] fields are left out.
			return chain.SelectMany(c => c.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsNotSerialized)
					.OrderBy(f => f.MetadataToken))
				.ToArray();
		});
	}

	public static byte[] Encode(object packet)
	{
		MemoryStream stream = new MemoryStream();
		// The runtime type is used, so a subclass passed as its base still writes all of its own
		// fields.
		WriteFields(stream, packet.GetType(), packet);
		return stream.ToArray();
	}

	/// <summary>
	/// Reads a packet of the given class; the body must be exactly its fields.
	/// </summary>
	public static object Decode(Type type, byte[] body)
	{
		int position = 0;
		object packet = CreateInstance(type);
		ReadFields(body, ref position, type, packet);
		// Trailing bytes throw here; a body that is too short throws inside ReadNumber.
		if (position != body.Length)
		{
			throw new InvalidDataException(type.Name + " left " + (body.Length - position) + " bytes unread");
		}
		return packet;
	}

	private static object CreateInstance(Type type)
	{
		// A parameterless constructor is used when there is one, even a non-public one, so field
		// initializers run. Otherwise the object is made with every field zeroed and no
		// constructor run.
		if (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
		{
			return Activator.CreateInstance(type, true);
		}
		return RuntimeHelpers.GetUninitializedObject(type);
	}

	private static bool IsVector3(Type type)
	{
		return type.FullName == "UnityEngine.Vector3";
	}

	private static bool IsComposite(Type type)
	{
		// Abstract classes, interfaces, object and delegate fields are never composite, so
		// WriteValue always writes them as absent.
		return (type.IsClass || type.IsValueType) && !type.IsAbstract && !type.IsInterface && type != typeof(object) && !typeof(Delegate).IsAssignableFrom(type);
	}

	private static void WriteFields(Stream stream, Type type, object value)
	{
		foreach (FieldInfo field in FieldsOf(type))
		{
			WriteValue(stream, field.FieldType, field.GetValue(value));
		}
	}

	private static void ReadFields(byte[] body, ref int position, Type type, object target)
	{
		foreach (FieldInfo field in FieldsOf(type))
		{
			field.SetValue(target, ReadValue(body, ref position, field.FieldType));
		}
	}

	private static void WriteNumber(Stream stream, ulong value, int size)
	{
		// Most significant byte first: the value 0x0102 with size 2 writes 01 02.
		for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
		{
			stream.WriteByte((byte)(value >> shift));
		}
	}

	private static ulong ReadNumber(byte[] body, ref int position, int size)
	{
		if (position + size > body.Length)
		{
			throw new InvalidDataException("packet body ends early");
		}
		ulong value = 0;
		for (int i = 0; i < size; i++)
		{
			value = (value << 8) | body[position++];
		}
		return value;
	}

	private static void WriteValue(Stream stream, Type type, object value)
	{
		if (type.IsEnum)
		{
			// Convert.ChangeType unboxes the enum to its underlying number, which is then written
			// at that type's size.
			WriteValue(stream, Enum.GetUnderlyingType(type), Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
			return;
		}
		switch (Type.GetTypeCode(type))
		{
		// A bool takes four bytes, 1 or 0; on reading, any non-zero value is true.
		case TypeCode.Boolean: WriteNumber(stream, (bool)value ? 1UL : 0UL, 4); return;
		case TypeCode.Byte: WriteNumber(stream, (byte)value, 1); return;
		// Signed values are written through the unsigned type of the same width, which keeps their
		// bits: short -1 becomes FF FF and reads back as -1.
		case TypeCode.SByte: WriteNumber(stream, (byte)(sbyte)value, 1); return;
		case TypeCode.Int16: WriteNumber(stream, (ushort)(short)value, 2); return;
		case TypeCode.UInt16: WriteNumber(stream, (ushort)value, 2); return;
		case TypeCode.Char: WriteNumber(stream, (char)value, 2); return;
		case TypeCode.Int32: WriteNumber(stream, (uint)(int)value, 4); return;
		case TypeCode.UInt32: WriteNumber(stream, (uint)value, 4); return;
		case TypeCode.Int64: WriteNumber(stream, (ulong)(long)value, 8); return;
		case TypeCode.UInt64: WriteNumber(stream, (ulong)value, 8); return;
		case TypeCode.Single: WriteNumber(stream, (uint)BitConverter.SingleToInt32Bits((float)value), 4); return;
		case TypeCode.Double: WriteNumber(stream, (ulong)BitConverter.DoubleToInt64Bits((double)value), 8); return;
		case TypeCode.DateTime: WriteNumber(stream, (ulong)((DateTime)value).Ticks, 8); return;
		case TypeCode.String:
			// A null string is written as empty and reads back as "". The 2-byte length counts
			// UTF-8 bytes, not chars: "é" is written as 00 02 C3 A9.
			byte[] text = Encoding.UTF8.GetBytes((string)value ?? string.Empty);
			WriteNumber(stream, (ushort)text.Length, 2);
			stream.Write(text, 0, text.Length);
			return;
		}
		// GetTypeCode reports Object for T?, so nullables reach this branch. A present value
		// arrives boxed as T and is written as T.
		Type nullableOf = Nullable.GetUnderlyingType(type);
		if (nullableOf != null)
		{
			WriteNumber(stream, value != null ? 1UL : 0UL, 4);
			if (value != null)
			{
				WriteValue(stream, nullableOf, value);
			}
			return;
		}
		if (IsVector3(type))
		{
			foreach (string axis in new[] { "x", "y", "z" })
			{
				WriteValue(stream, typeof(float), type.GetField(axis).GetValue(value));
			}
			return;
		}
		if (type == typeof(SeatNo))
		{
			WriteNumber(stream, (uint)(int)(SeatNo)value, 4);
			return;
		}
		Type elementType = ElementTypeOf(type);
		if (elementType != null)
		{
			IList list = (IList)value;
			// A null list is written with count uint.MaxValue (FF FF FF FF), which ReadValue turns
			// back into null.
			WriteNumber(stream, list != null ? (uint)list.Count : uint.MaxValue, 4);
			if (list != null)
			{
				foreach (object element in list)
				{
					WriteValue(stream, elementType, element);
				}
			}
			return;
		}
		// A boxed struct is never null, so a composite value type is always marked present.
		bool present = value != null && IsComposite(type);
		WriteNumber(stream, present ? 1UL : 0UL, 4);
		if (present)
		{
			WriteFields(stream, type, value);
		}
	}

	private static object ReadValue(byte[] body, ref int position, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.ToObject(type, ReadValue(body, ref position, Enum.GetUnderlyingType(type)));
		}
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.Boolean: return ReadNumber(body, ref position, 4) != 0;
		case TypeCode.Byte: return (byte)ReadNumber(body, ref position, 1);
		case TypeCode.SByte: return (sbyte)(byte)ReadNumber(body, ref position, 1);
		case TypeCode.Int16: return (short)(ushort)ReadNumber(body, ref position, 2);
		case TypeCode.UInt16: return (ushort)ReadNumber(body, ref position, 2);
		case TypeCode.Char: return (char)ReadNumber(body, ref position, 2);
		case TypeCode.Int32: return (int)(uint)ReadNumber(body, ref position, 4);
		case TypeCode.UInt32: return (uint)ReadNumber(body, ref position, 4);
		case TypeCode.Int64: return (long)ReadNumber(body, ref position, 8);
		case TypeCode.UInt64: return ReadNumber(body, ref position, 8);
		case TypeCode.Single: return BitConverter.Int32BitsToSingle((int)(uint)ReadNumber(body, ref position, 4));
		case TypeCode.Double: return BitConverter.Int64BitsToDouble((long)ReadNumber(body, ref position, 8));
		case TypeCode.DateTime: return new DateTime((long)ReadNumber(body, ref position, 8));
		case TypeCode.String:
			int length = (int)ReadNumber(body, ref position, 2);
			if (position + length > body.Length)
			{
				throw new InvalidDataException("packet body ends early");
			}
			string text = Encoding.UTF8.GetString(body, position, length);
			position += length;
			return text;
		}
		Type nullableOf = Nullable.GetUnderlyingType(type);
		if (nullableOf != null)
		{
			// A zero flag reads back as null; otherwise the value follows the flag.
			return ReadNumber(body, ref position, 4) != 0 ? ReadValue(body, ref position, nullableOf) : null;
		}
		if (IsVector3(type))
		{
			// The vector is boxed, so setting x, y and z through reflection changes the same box
			// that is returned.
			object vector = Activator.CreateInstance(type);
			foreach (string axis in new[] { "x", "y", "z" })
			{
				type.GetField(axis).SetValue(vector, ReadValue(body, ref position, typeof(float)));
			}
			return vector;
		}
		if (type == typeof(SeatNo))
		{
			return (SeatNo)(int)(uint)ReadNumber(body, ref position, 4);
		}
		Type elementType = ElementTypeOf(type);
		if (elementType != null)
		{
			// FF FF FF FF becomes -1 and gives null. Any count above int.MaxValue also turns
			// negative and gives null.
			int count = (int)(uint)ReadNumber(body, ref position, 4);
			if (count < 0)
			{
				return null;
			}
			// An array is made at its final size and filled by index; a List is made empty and
			// grown with Add.
			IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < count; i++)
			{
				object element = ReadValue(body, ref position, elementType);
				if (type.IsArray)
				{
					list[i] = element;
				}
				else
				{
					list.Add(element);
				}
			}
			return list;
		}
		if (ReadNumber(body, ref position, 4) == 0)
		{
			// An absent struct reads back as its default value; an absent class reads back as
			// null.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		object composite = CreateInstance(type);
		ReadFields(body, ref position, type, composite);
		return composite;
	}

	/// <summary>
	/// Element type of an array or List&lt;T&gt;; null for anything else.
	/// </summary>
	private static Type ElementTypeOf(Type type)
	{
		// Only one-dimensional arrays count; any other array is treated as a composite.
		if (type.IsArray && type.GetArrayRank() == 1)
		{
			return type.GetElementType();
		}
		// Only List<T> itself counts, not its subclasses or other IList types.
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			return type.GetGenericArguments()[0];
		}
		return null;
	}

	#endregion
}
