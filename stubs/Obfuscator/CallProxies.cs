// Stands in for the obfuscator's call proxies: short-named static methods it put in place of calls
// to library methods, reached unqualified from the game's classes (the game assembly imports this
// class with a global using static). Each forwards to the library call it replaced.
public static class CallProxies
{
	/// <summary>Proxy of string.Concat(object[]).</summary>
	public static string cmph(object[] args)
	{
		return string.Concat(args);
	}

	/// <summary>Proxy of string.Concat(object[]).</summary>
	public static string brmo(object[] args)
	{
		return string.Concat(args);
	}

	/// <summary>Proxy of string.Concat(string, string, string).</summary>
	public static string brld(string a, string b, string c)
	{
		return string.Concat(a, b, c);
	}

	/// <summary>Proxy of string equality (string.op_Equality).</summary>
	public static bool brlp(string a, string b)
	{
		return a == b;
	}

	/// <summary>Proxy of string.Format(string, object).</summary>
	public static string brmp(string format, object arg)
	{
		return string.Format(format, arg);
	}

	/// <summary>Proxy of string.Format(string, object[]).</summary>
	public static string brms(string format, object[] args)
	{
		return string.Format(format, args);
	}
}
