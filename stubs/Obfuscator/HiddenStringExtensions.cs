// Stands in for the obfuscator's hidden-string lookup called on the id text itself ("id".gwnd("key")).
// Nothing is decoded: the id comes back as it was given, like Module_etc.gwm.
public static class HiddenStringExtensions
{
	public static string gwnd(this string id, string key)
	{
		return id;
	}
}
