/// <summary>
/// Keeps one set of gacha data: a revision string, summary and detail arrays for five categories
/// (avatar, equipment, item, voice, emotion) and a single free-gacha entry. SetData fills
/// everything at once, and the lookup methods then scan the detail arrays one entry at a time.
/// GetGachaDetailInfo chains the five per-category lookups in a fixed order. The detail arrays must
/// be non-null before any lookup runs, since each loop reads their Length.
/// </summary>
public class GachaDatas
{
	public string revision;
	public GachaInfo[] avatarGachaInfos;
	public GachaInfo[] equipGachaInfos;
	public GachaInfo[] itemGachaInfos;
	public GachaInfo[] voiceGachaInfos;
	public GachaInfo[] emotionGachaInfos;
	public GachaInfo freeGachaInfos;
	public GachaDetailInfo[] avatarGachaDetailInfos;
	public GachaDetailInfo[] equipGachaDetailInfos;
	public GachaDetailInfo[] itemGachaDetailInfos;
	public GachaDetailInfo[] voiceGachaDetailInfos;
	public GachaDetailInfo[] emotionGachaDetailInfos;
	/// <summary>
	/// Overwrites every field in one call; the arrays are kept by reference, so later changes to
	/// them by the caller show up here.
	/// </summary>
	public void SetData(string rev, GachaInfo[] avaInfos, GachaInfo[] equInfos, GachaInfo[] itemInfos, GachaInfo[] voiceInfos, GachaInfo[] emotionInfos, GachaInfo freeInfo, GachaDetailInfo[] avaDetailInfos, GachaDetailInfo[] equDetailInfos, GachaDetailInfo[] itemDetailInfos, GachaDetailInfo[] voiceDetailInfos, GachaDetailInfo[] emotionDetailInfos)
	{
		revision = rev;
		avatarGachaInfos = avaInfos;
		equipGachaInfos = equInfos;
		itemGachaInfos = itemInfos;
		voiceGachaInfos = voiceInfos;
		emotionGachaInfos = emotionInfos;
		freeGachaInfos = freeInfo;
		avatarGachaDetailInfos = avaDetailInfos;
		equipGachaDetailInfos = equDetailInfos;
		itemGachaDetailInfos = itemDetailInfos;
		voiceGachaDetailInfos = voiceDetailInfos;
		emotionGachaDetailInfos = emotionDetailInfos;
	}
	/// <summary>
	/// Returns the first entry whose gacha_id matches, so with duplicate ids the earliest one wins;
	/// an empty array or no match gives null. The equipment, item, voice and emotion lookups below
	/// follow the same pattern.
	/// </summary>
	public GachaDetailInfo GetAvatarGachaDetail(int gacha_id)
	{
		for (int i = 0; i < avatarGachaDetailInfos.Length; i++)
		{
			if (avatarGachaDetailInfos[i].gacha_id == gacha_id)
			{
				return avatarGachaDetailInfos[i];
			}
		}
		return null;
	}
	public GachaDetailInfo GetEquipGachaDetail(int gacha_id)
	{
		for (int i = 0; i < equipGachaDetailInfos.Length; i++)
		{
			if (equipGachaDetailInfos[i].gacha_id == gacha_id)
			{
				return equipGachaDetailInfos[i];
			}
		}
		return null;
	}
	public GachaDetailInfo GetItemGachaDetail(int gacha_id)
	{
		for (int i = 0; i < itemGachaDetailInfos.Length; i++)
		{
			if (itemGachaDetailInfos[i].gacha_id == gacha_id)
			{
				return itemGachaDetailInfos[i];
			}
		}
		return null;
	}
	public GachaDetailInfo GetVoiceGachaDetail(int gacha_id)
	{
		for (int i = 0; i < voiceGachaDetailInfos.Length; i++)
		{
			if (voiceGachaDetailInfos[i].gacha_id == gacha_id)
			{
				return voiceGachaDetailInfos[i];
			}
		}
		return null;
	}
	public GachaDetailInfo GetEmotionGachaDetail(int gacha_id)
	{
		for (int i = 0; i < emotionGachaDetailInfos.Length; i++)
		{
			if (emotionGachaDetailInfos[i].gacha_id == gacha_id)
			{
				return emotionGachaDetailInfos[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Searches avatar, equipment, item, voice, then emotion, and returns the first hit. An id in
	/// both the equipment and voice arrays resolves to the equipment entry.
	/// </summary>
	public GachaDetailInfo GetGachaDetailInfo(int gacha_id)
	{
		GachaDetailInfo gachaDetailInfo = null;
		gachaDetailInfo = GetAvatarGachaDetail(gacha_id);
		if (gachaDetailInfo != null)
		{
			return gachaDetailInfo;
		}
		gachaDetailInfo = GetEquipGachaDetail(gacha_id);
		if (gachaDetailInfo != null)
		{
			return gachaDetailInfo;
		}
		gachaDetailInfo = GetItemGachaDetail(gacha_id);
		if (gachaDetailInfo != null)
		{
			return gachaDetailInfo;
		}
		gachaDetailInfo = GetVoiceGachaDetail(gacha_id);
		if (gachaDetailInfo != null)
		{
			return gachaDetailInfo;
		}
		gachaDetailInfo = GetEmotionGachaDetail(gacha_id);
		if (gachaDetailInfo != null)
		{
			return gachaDetailInfo;
		}
		return null;
	}
	/// <summary>
	/// Matches on gacha_icon_id2 rather than gacha_id, and searches only the avatar details.
	/// </summary>
	public GachaDetailInfo GetAvatarGachaDetailToIconID(int icon_id)
	{
		for (int i = 0; i < avatarGachaDetailInfos.Length; i++)
		{
			if (avatarGachaDetailInfos[i].gacha_icon_id2 == icon_id)
			{
				return avatarGachaDetailInfos[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Uses the same match as the method above but returns the position instead, or -1 when nothing
	/// matches; a match on the third entry returns 2.
	/// </summary>
	public int GetAvatarGachaDetailIndexToIconID(int icon_id)
	{
		for (int i = 0; i < avatarGachaDetailInfos.Length; i++)
		{
			if (avatarGachaDetailInfos[i].gacha_icon_id2 == icon_id)
			{
				return i;
			}
		}
		return -1;
	}
}
