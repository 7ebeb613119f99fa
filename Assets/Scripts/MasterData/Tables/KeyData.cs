using System;
using System.Collections.Generic;

/// <summary>Kinds of the files the client fetches by key (CommonApi.GameCommandRequests.cs).</summary>
public class KeyData
{
	/// <summary>
	/// Key of one item of a listing (its unique number), as the dump list keys its counts; reads as
	/// an int where the item number is taken.
	/// </summary>
	public struct ID : IEquatable<ID>
	{
		public readonly long value;

		public ID(long value)
		{
			this.value = value;
		}

		public static implicit operator ID(long value)
		{
			return new ID(value);
		}

		public static implicit operator int(ID id)
		{
			return (int)id.value;
		}

		public bool Equals(ID other)
		{
			return value == other.value;
		}

		public override bool Equals(object obj)
		{
			return obj is ID && Equals((ID)obj);
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}

	/// <summary>Named by an alias in CommonApi.GameCommandRequests.cs; nothing reads it.</summary>
	public static class Serializable
	{
		public static class DateUtil
		{
		}
	}

	public enum FileType
	{
		FILETYPE_ANOUNSE_MESSAGE,
		FILETYPE_MASTER_DATA,
		FILETYPE_SYSTEM_FIRMWARE,
		FILETYPE_UPDATE_INFORMATION,
		FILETYPE_UPDATE_INFORMATION2,
	}
}
