
/// <summary>Constants of asset paths. BaseResourcePath is the scheme put before an absolute storage path so WWW opens a local file.</summary>
public static class AssetConstant
{
	public const string BaseResourcePath = "file://";
}
