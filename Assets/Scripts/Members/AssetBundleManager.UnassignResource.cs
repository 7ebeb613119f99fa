public partial class AssetBundleManager
{
	/// <summary>
	/// Gives back the bundle a finished load held for path; objects already made from it stay
	/// (the caller has instantiated the prefab by then).
	/// </summary>
	static public void UnassignResource(string path)
	{
		inst.removeResource(path, false);
	}
}
