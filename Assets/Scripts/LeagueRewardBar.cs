/*
 * Fills one row of a league reward list. Each public setter first switches the three labels into
 * either a point-reward or a ranking-reward layout. It then writes the threshold or rank range
 * into the point label and the reward description into the item label. Item names come from the
 * global item table, and counts above one get a "×N" suffix.
 */
using UnityEngine;

public class LeagueRewardBar : MonoBehaviour
{
	/// <summary>
	/// Resource path of this bar's prefab, for code that loads and instantiates it.
	/// </summary>
	public static string ResPath
	{
		get
		{
			return "Prefab/Various/LeagueRewardBar/LeagueRewardBar";
		}
	}

	/// <summary>
	/// get marks the reward as already claimed; when it is false the obtained label stays blank.
	/// </summary>
	public void SetPointRewardInfo(LeaguePointRewardElement ele, bool get)
	{
		this.SetPointRewardMode();
		// Because all labels are cleared first, a reward whose item id is not found, or a coin
		// reward whose gain_gp is zero or less, leaves an empty row instead of text from an
		// earlier call.
		this.m_pointLabel.text = string.Empty;
		this.m_itemLabel.text = string.Empty;
		this.m_getLabel.text = string.Empty;
		ItemElement itemElement = null;
		if (ele.isPvReward)
		{
			itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.item_id);
			if (itemElement != null)
			{
				this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PointRankingRewardComplete), ele.need_point) + "位";
				this.m_itemLabel.text = itemElement.jpName;
				// For example, item_num 3 appends "×3", while a count of 1 shows the name alone.
				if (ele.item_num > 1)
				{
					UILabel itemLabel = this.m_itemLabel;
					itemLabel.text += "×" + ele.item_num;
				}
				this.m_getLabel.text = ((!get) ? string.Empty : ("取得済" + StringTable.GetStringTable(StringTable.TableData.GachaTicketCount)));
			}
		}
		else if (ele.isGvReward && ele.gain_gp > 0)
		{
			// This branch is reached only when gain_gp is positive, and its threshold gets a "pt"
			// suffix where the item branch uses a different suffix.
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PointGachaCoinRewardContent), ele.need_point) + "pt";
			this.m_itemLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LeagueGachaCoins), ele.gain_gp);
			this.m_getLabel.text = ((!get) ? string.Empty : ("取得済" + StringTable.GetStringTable(StringTable.TableData.GachaTicketCount)));
		}
	}

	public void SetPvRankingRewardInfo(LeaguePvRankingRewardElement ele)
	{
		this.SetRankingRewardMode();
		// A reward item missing from the table blanks all three labels and returns before any rank
		// text is written.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.reward_item_id);
		if (itemElement == null)
		{
			this.m_pointLabel.text = string.Empty;
			this.m_itemLabel.text = string.Empty;
			this.m_getLabel.text = string.Empty;
			return;
		}
		// Equal min and max ranks pick the single-rank format with one argument (5 and 5 passes
		// 5), while differing ranks (1 and 10) pick the range format with both.
		if (ele.reward_min_rank != ele.reward_max_rank)
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PvRankingRewardCompleteRank), ele.reward_min_rank, ele.reward_max_rank);
		}
		else
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ClearRewardCompleteRank), ele.reward_min_rank);
		}
		this.m_itemLabel.text = itemElement.jpName;
		if (ele.reward_item_num > 1)
		{
			UILabel itemLabel = this.m_itemLabel;
			itemLabel.text += "×" + ele.reward_item_num;
		}
	}

	public void SetGvRankingRewardInfo(LeagueGvRankingRewardElement ele)
	{
		this.SetRankingRewardMode();
		// A coin amount of zero or less leaves nothing to show, so the labels are blanked and no
		// rank text is written.
		if (ele.reward_gain_gp <= 0)
		{
			this.m_pointLabel.text = string.Empty;
			this.m_itemLabel.text = string.Empty;
			this.m_getLabel.text = string.Empty;
			return;
		}
		if (ele.reward_min_rank != ele.reward_max_rank)
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PvRankingRewardCompleteRank), ele.reward_min_rank, ele.reward_max_rank);
		}
		else
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ClearRewardCompleteRank), ele.reward_min_rank);
		}
		this.m_itemLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LeagueGachaCoins), ele.reward_gain_gp);
	}

	/// <summary>
	/// Builds the item label from up to three item rewards, then shop coins, then gacha tickets, in
	/// that order, skipping missing items and zero counts.
	/// </summary>
	public void SetRankingRewardInfo(LeagueRankingRewardElement ele)
	{
		this.SetRankingRewardMode();
		this.m_pointLabel.text = string.Empty;
		this.m_itemLabel.text = string.Empty;
		this.m_getLabel.text = string.Empty;
		if (ele.reward_min_rank != ele.reward_max_rank)
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PvRankingRewardCompleteRank), ele.reward_min_rank, ele.reward_max_rank);
		}
		else
		{
			this.m_pointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ClearRewardCompleteRank), ele.reward_min_rank);
		}
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.reward_item1_id);
		ItemElement itemElement2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.reward_item2_id);
		ItemElement itemElement3 = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.reward_item3_id);
		if (itemElement != null)
		{
			UILabel itemLabel2 = this.m_itemLabel;
			itemLabel2.text += itemElement.jpName;
			if (ele.reward_item1_num > 1)
			{
				UILabel itemLabel3 = this.m_itemLabel;
				itemLabel3.text = string.Concat(new object[]
				{
					itemLabel3.text,
					"×",
					ele.reward_item1_num
				});
			}
		}
		if (itemElement2 != null)
		{
			// The separator is added only once something is already in the label, so the text
			// never starts with " / ". For example, a missing item 1, item 2 "A" with count 2 and
			// 5 shop coins gives "A×2 / " plus the shop-coin text plus "×5".
			if (this.m_itemLabel.text != string.Empty)
			{
				UILabel itemLabel4 = this.m_itemLabel;
				itemLabel4.text += " / ";
			}
			UILabel itemLabel5 = this.m_itemLabel;
			itemLabel5.text += itemElement2.jpName;
			if (ele.reward_item2_num > 1)
			{
				UILabel itemLabel6 = this.m_itemLabel;
				itemLabel6.text = string.Concat(new object[]
				{
					itemLabel6.text,
					"×",
					ele.reward_item2_num
				});
			}
		}
		if (itemElement3 != null)
		{
			if (this.m_itemLabel.text != string.Empty)
			{
				UILabel itemLabel7 = this.m_itemLabel;
				itemLabel7.text += " / ";
			}
			UILabel itemLabel8 = this.m_itemLabel;
			itemLabel8.text += itemElement3.jpName;
			if (ele.reward_item3_num > 1)
			{
				UILabel itemLabel9 = this.m_itemLabel;
				itemLabel9.text = string.Concat(new object[]
				{
					itemLabel9.text,
					"×",
					ele.reward_item3_num
				});
			}
		}
		if (ele.shop_coin > 0)
		{
			if (this.m_itemLabel.text != string.Empty)
			{
				UILabel itemLabel10 = this.m_itemLabel;
				itemLabel10.text += " / ";
			}
			UILabel itemLabel11 = this.m_itemLabel;
			// Shop coins and gacha tickets always get a ×N suffix, even for a count of 1, unlike
			// items.
			itemLabel11.text = itemLabel11.text + StringTable.GetStringTable(StringTable.TableData.ShopCoins) + "×" + ele.shop_coin;
		}
		if (ele.gacha_ticket > 0)
		{
			if (this.m_itemLabel.text != string.Empty)
			{
				UILabel itemLabel12 = this.m_itemLabel;
				itemLabel12.text += " / ";
			}
			UILabel itemLabel13 = this.m_itemLabel;
			itemLabel13.text = itemLabel13.text + StringTable.GetStringTable(StringTable.TableData.GachaTicket) + "×" + ele.gacha_ticket;
		}
	}

	private void SetPointRewardMode()
	{
		// The threshold is right-anchored at x -170 and the item text left-anchored at x -175, so
		// both read outward from nearly the same point; the obtained label is enabled.
		this.m_pointLabel.pivot = UIWidget.Pivot.Right;
		this.m_pointLabel.transform.localPosition = new Vector3(-170f, 0f, -1f);
		this.m_pointLabel.lineWidth = 180;
		this.m_itemLabel.pivot = UIWidget.Pivot.Left;
		this.m_itemLabel.transform.localPosition = new Vector3(-175f, 0f, -1f);
		this.m_itemLabel.lineWidth = 470;
		this.m_getLabel.enabled = true;
	}

	private void SetRankingRewardMode()
	{
		// Both labels are right-anchored here, the item text at x 350, and the obtained label is
		// disabled, so ranking rows never show a claimed marker.
		this.m_pointLabel.pivot = UIWidget.Pivot.Right;
		this.m_pointLabel.transform.localPosition = new Vector3(-125f, 0f, -1f);
		this.m_pointLabel.lineWidth = 230;
		this.m_itemLabel.pivot = UIWidget.Pivot.Right;
		this.m_itemLabel.transform.localPosition = new Vector3(350f, 0f, -1f);
		this.m_itemLabel.lineWidth = 470;
		this.m_getLabel.enabled = false;
	}

	/// <summary>
	/// Shows the point threshold or rank text.
	/// </summary>
	[SerializeField]
	private UILabel m_pointLabel;

	/// <summary>
	/// Shows the reward description.
	/// </summary>
	[SerializeField]
	private UILabel m_itemLabel;

	/// <summary>
	/// Claimed marker, enabled only in the point layout.
	/// </summary>
	[SerializeField]
	private UILabel m_getLabel;

	[SerializeField]
	private UISprite m_backSprite;
}
