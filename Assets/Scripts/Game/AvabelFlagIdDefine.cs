/// <summary>Fixed ids and names of the asset bundles.</summary>
public static class AvabelFlagIdDefine
{
	/// <summary>File extension of an asset bundle on the resource server.</summary>
	public const string ASSETBUNDLE_SUFFIX = ".unity3d";
}
