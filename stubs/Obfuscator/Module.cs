// Stands in for the obfuscator's hidden-string lookup (the global Module; it also serves the calls once
// reached through Connect or GNabgluFOzPzvnzLsz.Module). Nothing is decoded: each id gives
// back a value made from the id itself (its decimal text for strings, the id's bits for numbers), so
// distinct ids stay distinct. Lookups that take an id of another shape (g's hex text, an enum, an int)
// give back that id as text the same way; GenerateString wraps text that is already plain.
using System;

public static partial class Module
{
	static T FromId<T>(uint id)
	{
		if (typeof(T) == typeof(string)) return (T)(object)id.ToString();
		if (typeof(T) == typeof(int)) return (T)(object)unchecked((int)id);
		return (T)Convert.ChangeType(id, typeof(T));
	}

	public static T gwl<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T gwm<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T gwn<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T gwo<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T gwp<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T Get<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T get<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static T Id<T>(uint id)
	{
		return FromId<T>(id);
	}

	public static string gwk(int id)
	{
		return id.ToString();
	}

	/// <summary>Keyed by an enum member: its number as decimal text.</summary>
	public static string gwl(Enum id)
	{
		return Convert.ChangeType(id, Enum.GetUnderlyingType(id.GetType())).ToString();
	}

	public static string Scan(uint id)
	{
		return FromId<string>(id);
	}

	public static string g(string id)
	{
		return id;
	}

	public static string OrtWAxSnYxenD(uint id)
	{
		return FromId<string>(id);
	}

	public static string U6D5olw1qnlt(uint id)
	{
		return FromId<string>(id);
	}

	public static string FRH0vR70SzbOX(uint id)
	{
		return FromId<string>(id);
	}

	public static string rTKcCKIZfj1H3(uint id)
	{
		return FromId<string>(id);
	}

	/// <summary>Keyed by a string-table id (an enum member): its number as decimal text.</summary>
	public static string cmol(Enum id)
	{
		return gwl(id);
	}

	public static string GenerateString(string text)
	{
		return text;
	}

	/// <summary>Lookups keyed by a name instead of a number: each gives back its own name.</summary>
	public static class Strings
	{
		public static class Assets
		{
			public static string ABASSEDS() { return nameof(ABASSEDS); }
		}

		public static class Game
		{
			public static string MOB() { return nameof(MOB); }
			public static string MOB_s() { return nameof(MOB_s); }
		}

		public static class Bones
		{
			public static string AP_POINTER() { return nameof(AP_POINTER); }
		}

		/// <summary>Names used as constants (switch cases), so these are const: each is its own name.</summary>
		public static class Window
		{
			public const string OK_BUTTON = nameof(OK_BUTTON);
			public const string CANCEL_BUTTON = nameof(CANCEL_BUTTON);
			public const string CENTER_OBJECTS = nameof(CENTER_OBJECTS);
		}

		public static class System
		{
			public const string COLON = nameof(COLON);
		}

		public static class Help
		{
			public const string BigGold = nameof(BigGold);
			public const string BigExp = nameof(BigExp);
		}
	}

	public static class String
	{
		public static string bpstr(int id)
		{
			return id.ToString();
		}
	}
}
