// Stands in for the obfuscator's hidden-string lookup reached as MyWWW.app.String(key), keyed by a
// hashed resource-like name. Nothing is decoded: the key is given back as it is.
public static class MyWWW
{
	public static readonly Lookup app = new Lookup();

	public sealed class Lookup
	{
		public string String(string key)
		{
			return key;
		}
	}
}
