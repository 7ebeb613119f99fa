using System;
using System.Collections.Generic;

/// <summary>GlobalResources.achievementData: rows of AchievementElement, found by the first column of the file.</summary>
public class AchievementData : MasterTable<AchievementData, AchievementElement>
{
	public AchievementElement Load(long key) { return find(key); }

	/// <summary>The category names of the achievements, each once, in table order.</summary>
	public string[] AllCategoryNames
	{
		get
		{
			List<string> names = new List<string>();
			foreach (AchievementElement e in elements)
			{
				if (!string.IsNullOrEmpty(e.categoryName) && !names.Contains(e.categoryName))
				{
					names.Add(e.categoryName);
				}
			}
			return names.ToArray();
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AchievementElement
{
	public enum EtcRewardType
	{
		Beach,
	}

	public class RewardItemInfo
	{
		public int item_no;
		public int item_num;
	}

	public int achive_no;
	public string buff;
	public string categoryName;
	public string google_achieve_id;
	public int hide;
	public int kind;
	public string name;
	public RewardItemInfo[] rewardItems;
	public string description;
	public int reward_money;
	public int reward_exp;
	public int reward_jexp;
	public int reward_shop_coin;
	public int reward_gacha_ticket;
	/// <summary>A further reward of kind etcRewardType: etcRewardCount of etcRewardId.</summary>
	public EtcRewardType etcRewardType;
	public int etcRewardId;
	public int etcRewardCount;
	public bool isPermitLocale;
	/// <summary>When the achievement can be worked on; an end not after the start (as the default) means no end.</summary>
	public DateTime startDate;
	public DateTime endDate;

	public bool isDuringPeriod(DateTime now)
	{
		return now >= startDate && (endDate <= startDate || now <= endDate);
	}
	public string[] value;
}
