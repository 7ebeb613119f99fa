using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row on the status screen: an effect name and a countdown, a selectable frame, and text lists
/// of course, party or total bonuses in SpecialEffectList.
/// </summary>
public class MyPageStatusEffectBar : MonoBehaviour
{
	public enum SetShopCourseParameterType
	{
		Course300,
		Course500,
		Course700,
		CourseAll
	}

	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	/// <summary>
	/// Selected tint is green at alpha 80 of 255, so the white frame sprite stays faintly visible.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32((byte)84, byte.MaxValue, (byte)0, (byte)80);

	private const string NON_SELECT_SPRITE = "windowFrameBlack";

	private const string SELECT_SPRITE = "windowFrameWhite";

	private const string SHORTCUT_PAGE_COURSE_ALL = "course_shortcut_max_page_all";

	[SerializeField]
	private UILabel m_IndexLabel;

	[SerializeField]
	private UILabel m_EffectLabel;

	[SerializeField]
	private UILabel m_EffectTimeLabel;

	[SerializeField]
	private UISlicedSprite m_BackSprite;

	private int m_ItemNo;

	private int m_BuffId;

	private int m_TimeEnd;

	private double m_TimeUse;

	private int m_TimeAbsEnd;

	private double m_TimeAbsUse;

	private bool m_TimeHide;

	private BuffExElementList m_EffectList;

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
			// Ids of zero or below leave EffectList null, so readers must check for null; course
			// rows pass 0.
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

	private void Awake()
	{
		// Rows start unselected, so a fresh instance never shows the selected frame.
		SetSelect(_enable: false);
	}

	/// <summary>
	/// Two countdowns run side by side, and the label shows whichever has more time left.
	/// </summary>
	private void Update()
	{
		// Elapsed time builds up in fractions of a second; the int casts below drop the fraction.
		m_TimeUse += Time.deltaTime;
		if ((int)m_TimeUse >= m_TimeEnd)
		{
			// Clamping elapsed time to the end keeps the remaining time from going below zero.
			m_TimeUse = m_TimeEnd;
		}
		m_TimeAbsUse += Time.deltaTime;
		if ((int)m_TimeAbsUse >= m_TimeAbsEnd)
		{
			m_TimeAbsUse = m_TimeAbsEnd;
		}
		int num = m_TimeEnd - (int)m_TimeUse;
		int num5 = m_TimeAbsEnd - (int)m_TimeAbsUse;
		// Takes the larger remaining time. Example: 120 s and 3601 s left shows 01:00:01.
		if (num < num5)
		{
			num = num5;
		}
		int num2 = num;
		// Hours are not wrapped at 24, so 100 hours or more prints three digits.
		int num3 = num2 / 3600;
		num2 %= 3600;
		string text = num3.ToString("00");
		int num4 = num2 / 60;
		string text2 = num4.ToString("00");
		string text3 = (num2 %= 60).ToString("00");
		// With TimeHide set, the label is blanked each frame, yet the timers keep advancing.
		m_EffectTimeLabel.text = (m_TimeHide ? string.Empty : (StringTable.GetStringTable(StringTable.TableData.BuffTimeRest) + "\u3000" + text + ":" + text2 + ":" + text3));
	}

	/// <summary>
	/// Item-based row. The name comes from item data, or from the string table when the buff id
	/// matches the configured id.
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
	/// Named row without an item. The first countdown is zeroed, so only the second one is shown.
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
	/// Name-only row. Both ends are 0, so Update clamps the timers to zero. The other overloads do
	/// not clear TimeHide, so a reused row stays hidden.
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
	/// Builds the bonus lines for one course from constants. Each enabled bonus gives one line, in
	/// the fixed order below, whatever order the lookups ran in.
	/// </summary>
	public void SetShopCourseParameter(SetShopCourseParameterType type, string _name, int _timeAbsEnd, int _timeAbsUse)
	{
		ConstElement constElement = null;
		ConstElement constElement2 = null;
		ConstElement constElement3 = null;
		ConstElement constElement4 = null;
		ConstElement constElement5 = null;
		ConstElement constElement6 = null;
		ConstElement constElement7 = null;
		ConstElement constElement8 = null;
		ConstElement constElement9 = null;
		ConstElement constElement10 = null;
		switch (type)
		{
			case SetShopCourseParameterType.Course300:
				constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_300);
				constElement2 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_300);
				constElement3 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_300);
				constElement4 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_300);
				constElement5 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_300);
				constElement6 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_300);
				constElement7 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_300);
				constElement8 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_300);
				constElement9 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_300);
				break;
			case SetShopCourseParameterType.Course500:
				constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_500);
				constElement2 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_500);
				constElement3 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_500);
				constElement4 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_500);
				constElement5 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_500);
				constElement6 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_500);
				constElement7 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_500);
				constElement8 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_500);
				constElement9 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_500);
				break;
			case SetShopCourseParameterType.Course700:
				constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_700);
				constElement2 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_700);
				constElement3 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_700);
				constElement4 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_700);
				constElement5 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_700);
				constElement6 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_700);
				constElement7 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_700);
				constElement8 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_700);
				constElement9 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_700);
				break;
			case SetShopCourseParameterType.CourseAll:
				constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_ALL);
				constElement2 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_ALL);
				constElement3 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_ALL);
				constElement4 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_ALL);
				constElement5 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_ALL);
				constElement6 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_ALL);
				constElement7 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_ALL);
				constElement8 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_ALL);
				constElement9 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_ALL);
				// Only the all-course tier has a shortcut-page bonus, so this element stays null
				// for the other tiers.
				constElement10 = GlobalResources.GLOBAL_RESOURCES.constData.Find(SHORTCUT_PAGE_COURSE_ALL);
				break;
		}
		// Buff id 0 leaves EffectList null. A course row shows only its name, its countdown and
		// these lines.
		SetParameter(_name, 0, _timeAbsEnd, _timeAbsUse);
		// Cleared first so the list holds only this course. The party and total methods append
		// instead.
		m_SpecialEffectList.Clear();
		if (constElement != null)
		{
			// A configured value of 0 gives no line. A non-numeric value makes int.Parse throw.
			int num = int.Parse(constElement.value[0]);
			if (num != 0)
			{
				string item = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAppearDrop), num);
				m_SpecialEffectList.Add(item);
			}
		}
		if (constElement2 != null)
		{
			int num2 = int.Parse(constElement2.value[0]);
			if (num2 != 0)
			{
				string item3 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format1), num2);
				m_SpecialEffectList.Add(item3);
			}
		}
		if (constElement4 != null)
		{
			int num4 = int.Parse(constElement4.value[0]);
			if (num4 != 0)
			{
				string item5 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeJobExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format2), num4);
				m_SpecialEffectList.Add(item5);
			}
		}
		if (constElement3 != null)
		{
			int num6 = int.Parse(constElement3.value[0]);
			if (num6 != 0)
			{
				string item7 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagSlot1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), num6);
				m_SpecialEffectList.Add(item7);
			}
		}
		if (constElement5 != null)
		{
			int num8 = int.Parse(constElement5.value[0]);
			if (num8 != 0)
			{
				string item9 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAuction1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format4), num8);
				m_SpecialEffectList.Add(item9);
			}
		}
		if (constElement6 != null)
		{
			int num10 = int.Parse(constElement6.value[0]);
			if (num10 != 0)
			{
				string item11 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeTradeBoard1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format5), num10);
				m_SpecialEffectList.Add(item11);
			}
		}
		if (constElement7 != null)
		{
			int num12 = int.Parse(constElement7.value[0]);
			if (num12 != 0)
			{
				string item13 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeMailSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), num12);
				m_SpecialEffectList.Add(item13);
			}
		}
		if (constElement8 != null)
		{
			int num14 = int.Parse(constElement8.value[0]);
			if (num14 != 0)
			{
				string item15 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), num14);
				m_SpecialEffectList.Add(item15);
			}
		}
		if (constElement9 != null)
		{
			int num16 = int.Parse(constElement9.value[0]);
			if (num16 != 0)
			{
				string item17 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeWarehouseInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), num16);
				m_SpecialEffectList.Add(item17);
			}
		}
		if (constElement10 != null)
		{
			// The bonus is the difference of the two values. Example: 10 and 6 gives 4 extra
			// pages.
			int num18 = int.Parse(constElement10.value[1]) - int.Parse(constElement10.value[0]);
			if (num18 != 0)
			{
				string item19 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseShortCutSetNum) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Point), num18);
				m_SpecialEffectList.Add(item19);
			}
		}
		// The all-course tier always gets the not-tradeable line, even when all its values are 0.
		if (type == SetShopCourseParameterType.CourseAll)
		{
			m_SpecialEffectList.Add(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeNoTradeable));
		}
	}

	/// <summary>
	/// Appends without clearing, so callers must start from an empty or intended list. Values of
	/// zero or below add nothing.
	/// </summary>
	public void SetPartyBonusParameter(int expPercentage, int jobExpPercentage, int dropPercentage)
	{
		if (expPercentage > 0)
		{
			string item = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeExp1) + StringTable.GetStringTable(StringTable.TableData.BuffTotalPartnerPer), expPercentage);
			m_SpecialEffectList.Add(item);
		}
		if (jobExpPercentage > 0)
		{
			string item2 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeJobExp1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format2), jobExpPercentage);
			m_SpecialEffectList.Add(item2);
		}
		if (dropPercentage > 0)
		{
			string item3 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAppearDrop), dropPercentage);
			m_SpecialEffectList.Add(item3);
		}
	}

	/// <summary>
	/// The party lines come first, so exp, job exp and drop head the total list. After them come
	/// the capacity lines, in the same order as the course lines.
	/// </summary>
	public void SetTotalBonusParameter(int expPercentage, int jobExpPercentage, int dropPercentage, int bagCap, int auctionCap, int trade, int mail, int bagStack, int warehouseStack, int shortCutMaxPage, bool isAllCourse)
	{
		SetPartyBonusParameter(expPercentage, jobExpPercentage, dropPercentage);
		if (bagCap > 0)
		{
			string item = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagSlot1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), bagCap);
			m_SpecialEffectList.Add(item);
		}
		if (auctionCap > 0)
		{
			string item2 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeAuction1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format4), auctionCap);
			m_SpecialEffectList.Add(item2);
		}
		if (trade > 0)
		{
			string item3 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeTradeBoard1) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format5), trade);
			m_SpecialEffectList.Add(item3);
		}
		if (mail > 0)
		{
			string item4 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeMailSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Format3), mail);
			m_SpecialEffectList.Add(item4);
		}
		if (bagStack > 0)
		{
			string item5 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeBagInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), bagStack);
			m_SpecialEffectList.Add(item5);
		}
		if (warehouseStack > 0)
		{
			string item6 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeWarehouseInSlot) + StringTable.GetStringTable(StringTable.TableData.BuffCourse500Format1), warehouseStack);
			m_SpecialEffectList.Add(item6);
		}
		// Unlike the course method, this takes the page count already computed and adds no
		// difference.
		if (shortCutMaxPage > 0)
		{
			string item7 = string.Format(StringTable.GetStringTable(StringTable.TableData.BuffCourseShortCutSetNum) + StringTable.GetStringTable(StringTable.TableData.BuffCourse300Point), shortCutMaxPage);
			m_SpecialEffectList.Add(item7);
		}
		// The not-tradeable line depends on the flag alone, not on any bonus value.
		if (isAllCourse)
		{
			m_SpecialEffectList.Add(StringTable.GetStringTable(StringTable.TableData.BuffCourseTypeNoTradeable));
		}
	}
}
