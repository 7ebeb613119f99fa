using UnityEngine;

public partial class CommonUtil
{
	/// <summary>The asset bundle folder of this platform under the root URL url (CommonApi.InitAssetBundleManagerStart).</summary>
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
		return url.TrimEnd('/') + "/" + platform + "/";
	}
}
