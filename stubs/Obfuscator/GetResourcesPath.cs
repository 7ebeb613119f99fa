// Stands in for the obfuscator's hidden-string lookup reached as GetResourcesPath.gwl/gwo (another
// alias of Module). Nothing is decoded: each id gives back its decimal text, as Module does.
public static class GetResourcesPath
{
	public static string gwl(uint id)
	{
		return Module.gwl<string>(id);
	}

	public static string gwo(uint id)
	{
		return Module.gwo<string>(id);
	}
}
