using UnityEngine;

public partial class CommonUtil
{
	/// <summary>The common asset bundle of this platform under the root URL url, named as the other bundles are
	/// (CommonApi.InitAssetBundleManagerStart passes it as the common bundle's URL, and the root as the bundles' base).</summary>
	public static string BuildAssetBundlePatformUrl(string url)
	{
		string platform;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				platform = "Android";
				break;
			case RuntimePlatform.IPhonePlayer:
				platform = "iOS";
				break;
			default:
				platform = "Standalone";
				break;
		}
		return url.TrimEnd('/') + "/" + platform + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
	}
}
