/*
 * Shows one row of an active-effect list: an index, an effect name, a background that switches
 * between selected and unselected looks, and a live countdown. One of the SetParameter overloads
 * or SetShopCourseParameter fills the row; Update then advances two elapsed-time counters each
 * frame and shows whichever remaining time is longer as HH:MM:SS. Setting BuffId also resolves the
 * matching BuffExElementList, or null for ids of zero or below. SetShopCourseParameter,
 * SetPartyBonusParameter and SetTotalBonusParameter build SpecialEffectList, formatted text lines
 * for course or bonus effects taken from the constant table or from arguments.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPageStatusEffectBar : MonoBehaviour
{
	/// <summary>
	/// Picks which set of constant-table keys SetShopCourseParameter reads; only CourseAll also
	/// reads the shortcut-page constant and appends the non-tradeable line.
	/// </summary>
	public enum SetShopCourseParameterType
	{
		Course300,
		Course500,
		Course700,
		CourseAll
	}

	/// <summary>
	/// Opaque white, so the unselected frame sprite is drawn with no tint.
	/// </summary>
	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	/// <summary>
	/// Green tint at alpha 80 of 255, so the selected frame is drawn mostly transparent.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32((byte)84, byte.MaxValue, (byte)0, (byte)80);

	/// <summary>
	/// SetSelect assigns these same two sprite names as literals, so renaming a sprite means
	/// changing both places.
	/// </summary>
	private const string NON_SELECT_SPRITE = "windowFrameBlack";

	private const string SELECT_SPRITE = "windowFrameWhite";

	/// <summary>
	/// Key passed straight to constData.Find for the CourseAll shortcut-page entry, whose first two
	/// values are subtracted.
	/// </summary>
	private const string SHORTCUT_PAGE_COURSE_ALL = "course_shortcut_max_page_all";

	[SerializeField]
	private UILabel m_IndexLabel;

	[SerializeField]
	private UILabel m_EffectLabel;

	[SerializeField]
	private UILabel m_EffectTimeLabel;

	[SerializeField]
	private UISlicedSprite m_BackSprite;

	/// <summary>
	/// Item number used by the seven-argument SetParameter to look up the display name.
	/// </summary>
	private int m_ItemNo;

	private int m_BuffId;

	/// <summary>
	/// m_TimeEnd/m_TimeUse and m_TimeAbsEnd/m_TimeAbsUse are two independent countdowns in seconds:
	/// the end value is fixed, and the use value grows by frame time in Update and is clamped to
	/// the end.
	/// </summary>
	private int m_TimeEnd;

	private double m_TimeUse;

	private int m_TimeAbsEnd;

	private double m_TimeAbsUse;

	/// <summary>
	/// When true, Update blanks the time label but still advances both counters.
	/// </summary>
	private bool m_TimeHide;

	private BuffExElementList m_EffectList;

	/// <summary>
	/// Rebuilt from empty by SetShopCourseParameter; the two bonus setters only append to it.
	/// </summary>
	private List<string> m_SpecialEffectList = new List<string>();

	public double TimeUse
	{
		get
		{
			return m_TimeUse;
		}
	}

	public int TimeAbsEnd
	{
		get
		{
			return m_TimeAbsEnd;
		}
	}

	public double TimeAbsUse
	{
		get
		{
			return m_TimeAbsUse;
		}
	}

	public int BuffId
	{
		get
		{
			return m_BuffId;
		}
		set
		{
			m_BuffId = value;
			// Every SetParameter overload goes through this setter, and SetShopCourseParameter
			// passes 0, so course rows always have a null effect list.
			m_EffectList = ((value > 0) ? GlobalResources.GLOBAL_RESOURCES.buffExData.find(value) : null);
		}
	}

	public BuffExElementList EffectList
	{
		get
		{
			return m_EffectList;
		}
	}

	public List<string> SpecialEffectList
	{
		get
		{
			return m_SpecialEffectList;
		}
	}

	public bool TimeHide
	{
		get
		{
			return m_TimeHide;
		}
		set
		{
			m_TimeHide = value;
		}
	}

	public bool isTotal
	{
		get;
		set;
	}

	/// <summary>
	/// Starts every row with the unselected frame and tint.
	/// </summary>
	private void Awake()
	{
		SetSelect(_enable: false);
	}

	/// <summary>
	/// Both elapsed counters grow by Time.deltaTime and are clamped once their whole-second part
	/// reaches the end, so neither remaining time drops below zero.
	/// </summary>
	private void Update()
	{
		m_TimeUse += Time.deltaTime;
		// Example: end 10 and use 10.3 truncate to 10, so use is pinned to exactly 10 and the
		// remaining time stays 0.
		if ((int)m_TimeUse >= m_TimeEnd)
		{
			m_TimeUse = m_TimeEnd;
		}
		m_TimeAbsUse += Time.deltaTime;
		if ((int)m_TimeAbsUse >= m_TimeAbsEnd)
		{
			m_TimeAbsUse = m_TimeAbsEnd;
		}
		// The shown value is the larger of the two remaining times, so a timer with end 0
		// contributes 0 and the other timer decides.
		int remainingSeconds = m_TimeEnd - (int)m_TimeUse;
		int absRemainingSeconds = m_TimeAbsEnd - (int)m_TimeAbsUse;
		if (remainingSeconds < absRemainingSeconds)
		{
			remainingSeconds = absRemainingSeconds;
		}
		// Example: 3725 seconds gives hours 1, remainder 125, minutes 2, seconds 5, shown as
		// 01:02:05. Hours do not wrap at 24, so 90000 seconds shows 25:00:00, and 100 hours or
		// more prints three digits.
		int seconds = remainingSeconds;
		int hours = seconds / 3600;
		seconds %= 3600;
		string hoursText = hours.ToString("00");
		int minutes = seconds / 60;
		string minutesText = minutes.ToString("00");
		string secondsText = (seconds %= 60).ToString("00");
		// The string-table prefix and a full-width space come before the time.
		m_EffectTimeLabel.text = (m_TimeHide ? string.Empty : (StringTable.GetStringTable(StringTable.TableData.BuffTimeRest) + "\u3000" + hoursText + ":" + minutesText + ":" + secondsText));
	}

	/// <summary>
	/// Fills a numbered buff row with both countdowns. The name comes from the item table when
	/// _itemNo matches an entry; otherwise a fixed title is used if the buff id equals the
	/// tweet-buff constant; if neither matches, the effect label keeps its previous text.
	/// </summary>
	public void SetParameter(int _index, int _buffId, int _timeEnd, int _timeUse, int _itemNo, int _timeAbsEnd, int _timeAbsUse)
	{
		BuffId = _buffId;
		m_ItemNo = _itemNo;
		m_TimeEnd = _timeEnd;
		m_TimeUse = _timeUse;
		m_TimeAbsEnd = _timeAbsEnd;
		m_TimeAbsUse = _timeAbsUse;
		m_IndexLabel.text = _index.ToString();
		// The constant's text is parsed only when no item matched, and int.Parse throws if it is
		// not a whole number.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemNo);
		if (itemElement != null)
		{
			m_EffectLabel.text = itemElement.jpName;
		}
		else if (m_BuffId == int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BUFFEX_TWEET_BUFF_ID).value[0]))
		{
			m_EffectLabel.text = StringTable.GetStringTable(StringTable.TableData.BuffTitleWhos);
		}
	}

	/// <summary>
	/// Fills a row driven only by the absolute countdown: the ordinary timer is zeroed so it
	/// contributes 0, and the index label is blanked. TimeHide keeps its previous value.
	/// </summary>
	public void SetParameter(string _name, int _buffId, int _timeAbsEnd, int _timeAbsUse)
	{
		BuffId = _buffId;
		m_TimeEnd = 0;
		m_TimeUse = 0.0;
		m_TimeAbsEnd = _timeAbsEnd;
		m_TimeAbsUse = _timeAbsUse;
		m_IndexLabel.text = string.Empty;
		m_EffectLabel.text = _name;
	}

	/// <summary>
	/// Fills a timeless row with both end values at 0 and the time label hidden. m_TimeAbsUse is
	/// not reset; Update pins it to 0 on the next frame if it is not negative. The index label is
	/// left unchanged.
	/// </summary>
	public void SetParameter(string _name, int _buffID)
	{
		BuffId = _buffID;
		m_TimeEnd = 0;
		m_TimeAbsEnd = 0;
		m_EffectLabel.text = _name;
		TimeHide = true;
		m_TimeUse = 0.0;
	}

	/// <summary>
	/// true shows the white frame with the translucent green tint; false restores the black frame
	/// with opaque white.
	/// </summary>
	public void SetSelect(bool _enable)
	{
		if (_enable)
		{
			m_BackSprite.spriteName = "windowFrameWhite";
			m_BackSprite.color = SELECT_COLOR;
		}
		else
		{
			m_BackSprite.spriteName = "windowFrameBlack";
			m_BackSprite.color = NON_SELECT_COLOR;
		}
	}

	/// <summary>
	/// The switch picks the course's constant keys; SetParameter then shows the name and absolute
	/// timer with buff id 0, and the list is cleared and refilled. Lines follow the order of the if
	/// blocks, not the lookups: drop, exp, job exp, bag slots, auction, trade, mail, bag stack,
	/// warehouse stack, shortcut pages, then the non-tradeable line for CourseAll.
	/// </summary>
	public void SetShopCourseParameter(SetShopCourseParameterType type, string _name, int _timeAbsEnd, int _timeAbsUse)
	{
		ConstElement dropRateConst = null;
		ConstElement expRateConst = null;
		ConstElement bagLimitConst = null;
		ConstElement jobExpRateConst = null;
		ConstElement auctionAddConst = null;
		ConstElement tradeAddConst = null;
		ConstElement mailAppendAddConst = null;
		ConstElement bagItemStackConst = null;
		ConstElement warehouseItemStackConst = null;
		ConstElement shortcutPageConst = null;
		// A value outside the four enum members leaves every constant null, so the list ends up
		// empty.
		switch (type)
		{
			case SetShopCourseParameterType.Course300:
				dropRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_300);
				expRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_300);
				bagLimitConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_300);
				jobExpRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_300);
				auctionAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_300);
				tradeAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_300);
				mailAppendAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_300);
				bagItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_300);
				warehouseItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_300);
				break;
			case SetShopCourseParameterType.Course500:
				dropRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_500);
				expRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_500);
				bagLimitConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_500);
				jobExpRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_500);
				auctionAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_500);
				tradeAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_500);
				mailAppendAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_500);
				bagItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_500);
				warehouseItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_500);
				break;
			case SetShopCourseParameterType.Course700:
				dropRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_700);
				expRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_700);
				bagLimitConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_700);
				jobExpRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_700);
				auctionAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_700);
				tradeAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_700);
				mailAppendAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_700);
				bagItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_700);
				warehouseItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_700);
				break;
			case SetShopCourseParameterType.CourseAll:
				dropRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_ALL);
				expRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_ALL);
				bagLimitConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_ALL);
				jobExpRateConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_ALL);
				auctionAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_ALL);
				tradeAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_ALL);
				mailAppendAddConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_ALL);
				bagItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_ALL);
				warehouseItemStackConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_ALL);
				shortcutPageConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(SHORTCUT_PAGE_COURSE_ALL);
				break;
		}
		SetParameter(_name, 0, _timeAbsEnd, _timeAbsUse);
		// Clearing here makes a repeat call replace the lines rather than add to them.
		m_SpecialEffectList.Clear();
		// An entry adds a line only when its first value parses to nonzero; a negative value still
		// adds one, unlike the bonus setters, which need a value above 0.
		if (dropRateConst != null)
		{
			int dropRate = int.Parse(dropRateConst.value[0]);
			if (dropRate != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAppearDrop), dropRate);
				m_SpecialEffectList.Add(line);
			}
		}
		if (expRateConst != null)
		{
			int expRate = int.Parse(expRateConst.value[0]);
			if (expRate != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format1), expRate);
				m_SpecialEffectList.Add(line);
			}
		}
		if (jobExpRateConst != null)
		{
			int jobExpRate = int.Parse(jobExpRateConst.value[0]);
			if (jobExpRate != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeJobExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format2), jobExpRate);
				m_SpecialEffectList.Add(line);
			}
		}
		if (bagLimitConst != null)
		{
			int bagSlotAdd = int.Parse(bagLimitConst.value[0]);
			if (bagSlotAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagSlot1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), bagSlotAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (auctionAddConst != null)
		{
			int auctionSlotAdd = int.Parse(auctionAddConst.value[0]);
			if (auctionSlotAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAuction1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format4), auctionSlotAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (tradeAddConst != null)
		{
			int tradeSlotAdd = int.Parse(tradeAddConst.value[0]);
			if (tradeSlotAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeTradeBoard1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format5), tradeSlotAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (mailAppendAddConst != null)
		{
			int mailSlotAdd = int.Parse(mailAppendAddConst.value[0]);
			if (mailSlotAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeMailSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), mailSlotAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (bagItemStackConst != null)
		{
			int bagStackAdd = int.Parse(bagItemStackConst.value[0]);
			if (bagStackAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), bagStackAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (warehouseItemStackConst != null)
		{
			int warehouseStackAdd = int.Parse(warehouseItemStackConst.value[0]);
			if (warehouseStackAdd != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeWarehouseInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), warehouseStackAdd);
				m_SpecialEffectList.Add(line);
			}
		}
		if (shortcutPageConst != null)
		{
			// Shows the difference of two values: value[1] of 5 and value[0] of 3 give 2 extra
			// pages, and equal values add no line.
			int extraShortcutPages = int.Parse(shortcutPageConst.value[1]) - int.Parse(shortcutPageConst.value[0]);
			if (extraShortcutPages != 0)
			{
				string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseShortCutSetNum) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Point), extraShortcutPages);
				m_SpecialEffectList.Add(line);
			}
		}
		// Added for CourseAll whatever the constant values are, always as the last line.
		if (type == SetShopCourseParameterType.CourseAll)
		{
			m_SpecialEffectList.Add(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeNoTradeable));
		}
	}

	/// <summary>
	/// Appends up to three lines, one for each value above 0. It never clears the list, so a second
	/// call repeats the lines. The order is exp, job exp, drop, unlike the drop-first order in
	/// SetShopCourseParameter.
	/// </summary>
	public void SetPartyBonusParameter(int expPercentage, int jobExpPercentage, int dropPercentage)
	{
		if (expPercentage > 0)
		{
			// Exp uses the partner-percentage suffix, while job exp reuses the course format
			// suffix.
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeExp1) + StringTable.GetStringTable(StringTable.TableData.BuffTotalPartnerPer), expPercentage);
			m_SpecialEffectList.Add(line);
		}
		if (jobExpPercentage > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeJobExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format2), jobExpPercentage);
			m_SpecialEffectList.Add(line);
		}
		if (dropPercentage > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAppearDrop), dropPercentage);
			m_SpecialEffectList.Add(line);
		}
	}

	/// <summary>
	/// Adds the party lines first through SetPartyBonusParameter, then one line for each positive
	/// capacity or page value, then the non-tradeable line when isAllCourse is true. Existing
	/// entries are kept ahead of all these lines.
	/// </summary>
	public void SetTotalBonusParameter(int expPercentage, int jobExpPercentage, int dropPercentage, int bagCap, int auctionCap, int trade, int mail, int bagStack, int warehouseStack, int shortCutMaxPage, bool isAllCourse)
	{
		SetPartyBonusParameter(expPercentage, jobExpPercentage, dropPercentage);
		if (bagCap > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagSlot1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), bagCap);
			m_SpecialEffectList.Add(line);
		}
		if (auctionCap > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAuction1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format4), auctionCap);
			m_SpecialEffectList.Add(line);
		}
		if (trade > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeTradeBoard1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format5), trade);
			m_SpecialEffectList.Add(line);
		}
		if (mail > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeMailSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), mail);
			m_SpecialEffectList.Add(line);
		}
		if (bagStack > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), bagStack);
			m_SpecialEffectList.Add(line);
		}
		if (warehouseStack > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeWarehouseInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), warehouseStack);
			m_SpecialEffectList.Add(line);
		}
		// The page count is shown as given, with no subtraction as in the course path.
		if (shortCutMaxPage > 0)
		{
			string line = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseShortCutSetNum) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Point), shortCutMaxPage);
			m_SpecialEffectList.Add(line);
		}
		if (isAllCourse)
		{
			m_SpecialEffectList.Add(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeNoTradeable));
		}
	}
}
