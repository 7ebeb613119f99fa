// Stands in for the obfuscator's hidden calls made by name (Prefix.Call with an encoded name and
// the call's argument). Nothing is decoded and no hidden method is run: a call for text gives
// back the encoded name itself, a call for a flag answers true (the name is there), and a call
// with no result does nothing.
using System;

public static class Prefix
{
	public static T Call<T>(string name)
	{
		return FromName<T>(name);
	}

	public static void Call(string name, int arg)
	{
	}

	public static TResult Call<TArg, TResult>(string name, TArg arg)
	{
		return FromName<TResult>(name);
	}

	static T FromName<T>(string name)
	{
		if (typeof(T) == typeof(string)) return (T)(object)name;
		if (typeof(T) == typeof(bool)) return (T)(object)!string.IsNullOrEmpty(name);
		throw new NotSupportedException("Prefix.Call gives text or a flag, not " + typeof(T).Name);
	}
}
