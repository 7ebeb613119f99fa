using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>Shared steps that talk to the server and then show their outcome.</summary>
public static class CommonUtilWithUI
{
	/// <summary>
	/// Takes the rewards of every cleared, not yet gained achievement of kind category_kind
	/// (achieve_no above 0: of that achievement only) and hands the achievements gained to dst.
	/// </summary>
	public static IEnumerator AchieveGainCommon(Action<List<AchievementElement>> dst, int category_kind, int achieve_no)
	{
		List<AchievementElement> gained = new List<AchievementElement>();
		AchieveClearInfo[] clear_infos = new AchieveClearInfo[0];
		yield return CommonApi.AchieveGetClearInfoListStart(infos => clear_infos = infos ?? new AchieveClearInfo[0]);
		foreach (AchieveClearInfo info in clear_infos)
		{
			if (info.gained || (achieve_no > 0 && info.achive_no != achieve_no))
			{
				continue;
			}
			AchievementElement element = GlobalResources.GLOBAL_RESOURCES.achievementData.Load(info.achive_no);
			if (element == null || element.kind != category_kind)
			{
				continue;
			}
			ServerApiResult result = ServerApiResult.NONE;
			yield return CommonApi.AchieveGainStart(res => result = res.result, info.achive_no);
			if (result == ServerApiResult.Success)
			{
				gained.Add(element);
			}
		}
		dst(gained);
	}
}
