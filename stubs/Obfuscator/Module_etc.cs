// Stands in for a second hidden-string lookup of the obfuscator (Module_etc.gwm, keyed by scrambled
// text). Nothing is decoded: the key comes back as it was given, like Module.g.
public static class Module_etc
{
	public static string gwm(string id)
	{
		return id;
	}
}
