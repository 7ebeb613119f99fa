/*
 * Runs the street-stall market screens as one scene object reached through the static inst. Awake,
 * which Unity runs inside Create's Instantiate, copies the block list, reads the premium ticket
 * item number, fills the text table and builds the commission table. The Start coroutine then
 * checks the stall level limit through a character status request, counts premium tickets in bag
 * and garage, and only after both builds every panel. Panels are switched through m_NowWindow:
 * each Change method hides the current panel, shows and sets up the next, and stores it as
 * current. AllClose destroys every panel and this object and shows the main UI again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class StreetStallManager : MonoBehaviour
{
	/// <summary>
	/// Lower bound of the money range used when searching listings; starts at the game-wide minimum
	/// and is a public field, so the inspector or other code may narrow it.
	/// </summary>
	public int SearchMinMoney = GameConstants.MONEY_MIN;
	/// <summary>
	/// Upper bound of the same search range, starting at the game-wide maximum.
	/// </summary>
	public int SearchMaxMoney = GameConstants.MONEY_MAX;

	/// <summary>
	/// Keys for every label the stall panels show. Members without an explicit number count up from
	/// 0 in declaration order. Inserting a member in the middle therefore renumbers every member
	/// after it, while QUEST_ZENY keeps its fixed number. TextLoad gives every member an entry.
	/// </summary>
	public enum TEXT_KEY : int
	{
		SEL_TITLE,
		SEL_SELL,
		SEL_BUY,
		SEL_RCV_TITLE,
		SEL_RCV_MSG_TIME,
		SEL_RCV_MSG_BAG_FULL,
		SEL_RCV_MSG_ALL_FULL,

		SC_TITLE,
		SC_BAR_MSG,
		SC_SELL_NOW,
		SC_SOLD_OUT,
		SC_SELL_COMP_TITLE,
		SC_SELL_COMP_MSG,

		SP_TITLE,
		SP_ITEMBAG,
		SP_WAERHOUSE,

		SB_TITLE,
		SB_CATAEGORY,
		SB_WEIGHT,
		SB_FRAME_NUM,
		SB_CAT_ALL,
		SB_CAT_USE,
		SB_CAT_EQUIP,
		SB_CAT_WEAPON,
		SB_CAT_ARMOR,
		SB_CAT_COLLECT,
		SB_CAT_AVA_WEAPON,
		SB_CAT_AVA_ARMOR,
		SB_ERR_TITLE,
		SB_ERR_MSG,
		SB_NAME_BAG,
		SB_NAME_GARAGE,
		SB_BAG_BUTTON_NAME,

		SM_TITLE,
		SM_PLEASE_TAP,
		SM_OK,
		SM_COUNT,
		SM_SET_MONEY,
		SM_PASS_NAME,
		SM_PLEASE_TAP_PASS,
		SM_RIGHT_TITLE,
		SM_MONEY_INPUT_MSG,

		SLC_TITLE,
		SLC_SET_MONEY,
		SLC_MSG_1_A,
		SLC_MSG_1_B,
		SLC_MSG_2,
		SLC_OK,
		SLC_PASS_NAME,

		SCD_TITLE,
		SCD_MSG,
		SCD_FAIL_TITLE,
		SCD_LOW_MONEY,
		SCD_FAIL_MSG,

		SCA_TITLE,
		SCA_SET_MONEY,
		SCA_MSG_1,
		SCA_MSG_2,
		SCA_OK,
		SCA_RETURN_TITLE,
		SCA_RETURN_SUCCESS,
		SCA_RETURN_WEARHOUOSE,
		SCA_RETURN_FULL_TITLE,
		SCA_RETURN_FULL_MSG,
		SCA_SELL_COMP_TITLE,
		SCA_SELL_COMP_MSG,
		SCA_PASS_NAME,

		BCS_TITLE,
		BCS_NEW,
		BCS_CAT,
		BCS_NAME,
		BCS_MAIN_CAT,
		BCS_SUB_CAT,
		BCS_SEARCH,
		BCS_USE,
		BCS_WEAPON,
		BCS_ARMOR,
		BCS_COLLECT,
		BCS_HEAD,
		BCS_TOP,
		BCS_BOTTOM,
		BCS_ACCESSARY,
		BCS_ALL,
		BCS_AVA_WEAPON,
		BCS_AVA_ARMOR,

		BL_TITLE_NEW,
		BL_TITLE_CAT,
		BL_TITLE_NAME,
		BL_UPDATE,
		BL_SORT,
		BL_NEW,
		BL_P_UP,
		BL_P_DOWN,
		BL_USE,
		BL_WEAPON,
		BL_ARMOR,
		BL_COLLECT,
		BL_AVA_WEAPON,
		BL_AVA_ARMOR,
		BL_HEAD,
		BL_TOP,
		BL_BOTTOM,
		BL_ACCE,
		BL_ALL,

		BC_TITLE,
		BC_USE,
		BC_WEAPON,
		BC_ARMOR,
		BC_COLLECT,

		BN_TITLE,
		BN_MSG,
		BN_PLEASE_TOUCH,
		BN_SEARCH,

		BID_TITLE,
		BID_SELLER,
		BID_SET_MONEY,
		BID_BUY,
		BID_DETAIL,
		BID_PREVIEW,
		BID_NONEQ,

		BD_TITLE,
		BD_MSG,
		BD_FAIL_TITLE,
		BD_FAIL_LOW_MONEY,
		BD_FAIL_END_SELL,
		BD_FAIL_BAG_FULL,
		BD_FAIL_FULL,

		BPI_TITLE,
		BPI_MSG,
		BPI_PLEASE_TAP,
		BPI_DIALOG_TITLE,
		BPI_DIALOG_MSG,

		BAR_ITEM_NONE,
		BACK,
		CLOSE,
		CANCEL,
		OK,

		ITD_EQ_CAN_SEX,ITD_EQ_CAN_LV,ITD_EQ_CAN_JOB,
		ITD_KIND,
		ITD_WEAPON,ITD_ARMOR,ITD_HEAD,ITD_TOPS,ITD_BOTTOMS,ITD_ACCESSARY,
		ITD_USE,ITD_COLLECT,ITD_QUEST,
		ITD_AVATAR_WEAPON,ITD_AVATAR_ARMOR,ITD_MAN,ITD_WOMAN,
		ITD_MAX_STACK,
		ITD_WEIGHT,
		ITD_EXP,
		ITD_MAX_LV,
		ANAT_NAME, BID_BUY_CLOSED, BID_BUY_OK, BID_BUY_REMAIN, BID_BUY_SUCCESS, BID_INFO, BID_MONEY, BID_MONEY_SHORT, BID_SOLD_OUT, BID_TOTAL, BUTTON_BACK, COM_COMMON_MESSAGE_3, COM_ERR_MESSAGE1, COM_ERR_MESSAGE3, COM_WARN_TITLE, INPUT_ITEM_NAME_TITLE, ITEM_NAME_SEARCH, QUEST_SELL, SCA_AUTOMATIC_RETURN, SCA_CANCELLATION_COMPLETE, SCA_DENOMINATION, SCA_END_RESEMBLE_COMPLETE, SCA_EXCHANGE_COUNT, SCA_MESSAGE, SCA_NOT_RETURN, SCA_OUTPUT_NO, SCA_OUTPUT_YES, SCA_RETURN_COUNT, SCA_SELLING, SCA_SOD_OUT, SECRET_KEY_NAME, SLC_ATENTION_MESSAGE, SLC_COMMISION_MESSAGE, SLC_WAR_MESSAGE,
		/// <summary>The money suffix of a price; its number is the one StStallBuyItemBar.Price reads.</summary>
		QUEST_ZENY = 3650,
	}

	/// <summary>
	/// TextLoad never reads this; CreateCommissionDic does, by substring match on each const
	/// entry's name, so any entry whose name merely contains this text becomes a commission row.
	/// </summary>
	private const string CommissionDataName = "AuctionCommission";

    /// <summary>
    /// Set in Awake and cleared in AllClose, so it is non-null only while a stall manager is alive.
    /// </summary>
    public static StreetStallManager inst;
    /// <summary>
    /// The panel now on screen. Every Change method deactivates it before showing the next one, so
    /// it must be set (in CreateWindow) before any of them is called.
    /// </summary>
    private GameObject m_NowWindow;
    /// <summary>
    /// Reset to 0 in Awake each time a manager is created.
    /// </summary>
    public int m_CompareItem = 0;

    /// <summary>
    /// Which kind of buy search is active; ChangeMarket sets MARKET, and the other values are set
    /// from outside this file's methods.
    /// </summary>
    public enum SerachSelect
	{
		NEW,
		CATEGORY,
		ITEM_NAME,
		MARKET,
	}
	public SerachSelect m_NowBuySearch;
	public string m_SearchItemName;
    public bool m_isPerfectMatchSearchItemName;
	/// <summary>
	/// Level bounds for category searches; auto-properties with no default, so both start at 0.
	/// </summary>
	public int CatSearchMinLv { get; set; }
	public int CatSearchMaxLv { get; set; }
    public ItemElementBase.NewItemKind m_NowSearchCategory;
    public ItemElementBase.NewItemSubKind m_NowSearchSubCategory;
    public int CatSearchItemRank;
    public bool m_isSelectGarage = false;

    public enum SelectCategory
    {
        USE,
        WEAPON,
        CLOTH,
        COLLECTION,
    }

	public	enum		SellType
	{
		NORMAL,
		PREMIUM,
		PREMIUM_APPOINT,
	}
    
	public SellType m_SellType;

    /// <summary>
    /// Item number whose market listings are being checked; ChangeMarket sets it and Awake resets
    /// it to 0.
    /// </summary>
    public int m_CheckMarketItemNo = 0;

    /// <summary>
    /// True only when Start found the character's base level below the limit with no reincarnation;
    /// it stays false if the limit const is missing.
    /// </summary>
    public bool IsLevelLimit { get { return m_isLevelLimit; } }
    bool m_isLevelLimit = false;

    /// <summary>
    /// Null when the premium ticket const entry is absent, and in that case LoadPremiumTicketCount
    /// does no lookup and the count stays 0.
    /// </summary>
    public int? PremiumTicketItemNo { get { return m_PremiumTicketItemNo; } }

    int? m_PremiumTicketItemNo = null;

    /// <summary>
    /// Sum of itemCount over every matching stack in both bag and garage, recomputed from 0 on each
    /// LoadPremiumTicketCount.
    /// </summary>
    public int PremiumTicketCount { get { return m_PremiumTicketCount; } }

    int m_PremiumTicketCount = 0;

    /// <summary>
    /// Unique number of the first unlocked matching stack; the bag is scanned before the garage, so
    /// a bag stack wins when both have one.
    /// </summary>
    public long? PremiumTicketUID { get { return m_PremiumTicketUID; } }

    long? m_PremiumTicketUID = null;

    /// <summary>
    /// Only UpdateHaveMoney changes this; it stays 0 until that coroutine has run.
    /// </summary>
    public int HaveMoney { get { return m_haveMoney; } }
    int m_haveMoney = 0;

    /// <summary>
    /// Character numbers copied from BlackListManager in Awake; later changes to the manager's list
    /// are not seen here.
    /// </summary>
    public List<int> m_BlackList;

    /// <summary>
    /// Each panel GameObject below is paired with the component CreateWindow takes from it; all are
    /// created by CreateWindow and destroyed by AllClose.
    /// </summary>
    private GameObject m_SelectObj;
    private StStallSelectWindow m_SelectCom;
    private GameObject m_SellItemCheckObj;
    private StStallSellCheckWindow m_SellItemCheckCom;
    private GameObject m_SellItemSelectObj;
    private StStallSellSelectWindow m_SellItemSelectCom;
    private GameObject m_SellInputObj;
    private StStallInputWindow m_SellInputCom;
    private GameObject m_SellConfirmObj;
    private StStallSellConfirmWindow m_SellConfirmCom;
    private GameObject m_SellCancelObj;
    private StStallSellCancelWindow m_SellCancelCom;
    private GameObject m_SellTypeSelectObj;
    private StStallSellTypeSelectWindow m_SellTypeSelectCom;
    private GameObject m_BuySearchSelectObj;
    private GameObject m_NameInputObj;
    private GameObject m_CategorySelectObj;
    private GameObject m_BuySearchWindowObj;
    private StStallBuySearchPageWindow m_BuySearchWindowCom;
    private StStallBuyDetailWindow m_BuyDetailWindow;

    /// <summary>
    /// Plain stored flag with matching get and set; nothing in these methods reads it.
    /// </summary>
    private bool m_guild_style_merchant_use = false;
    public bool IsUsingGuildStyleMerchant
    {
        get
        {
            return m_guild_style_merchant_use;
        }

        set
        {
            m_guild_style_merchant_use = value;
        }
    }

    /// <summary>
    /// Stored value with a plain getter and setter; no method shown here reads it.
    /// </summary>
    private float m_effect_value1 = 0.0f;
    public float UseGuildStyleEffect1
    {
        get
        {
            return m_effect_value1;
        }

        set
        {
            m_effect_value1 = value;
        }
    }

    /// <summary>
    /// Second stored value with a plain getter and setter, likewise not read by these methods.
    /// </summary>
    private float m_effect_value2 = 0.0f;
    public float UseGuildStyleEffect2
    {
        get
        {
            return m_effect_value2;
        }

        set
        {
            m_effect_value2 = value;
        }
    }

    /// <summary>
    /// Each get builds a new delegate that removes the connect dialog and then tears down the whole
    /// stall UI through AllClose. Start passes it as the cancel handler of the character status
    /// request.
    /// </summary>
    public System.Action ConnectCancelAction
    {
        get
        {
            // Captures this manager, so invoking it after AllClose has destroyed the object still
            // calls AllClose on that destroyed instance.
            return delegate ()
            {
                CommonUtilBase.DeleteConnectDialog();
                AllClose();
            };
        }
    }

    /// <summary>
    /// Sorted ascending by threshold price, which GetCommissionPer relies on to stop at the first
    /// threshold not below the price.
    /// </summary>
    private SortedDictionary<int, int> m_CommissionDic;
    /// <summary>
    /// Reads straight through m_BuyDetailWindow, so it may only be used after CreateWindow has run.
    /// </summary>
    public bool IsBuyItemTaskExec {
        get { return m_BuyDetailWindow.IsBuyItemTaskExec; }
    }

    /// <summary>
    /// Same precondition: m_BuySearchWindowCom exists only after CreateWindow.
    /// </summary>
    public bool IsUpdateSearchTask
    {
        get { return m_BuySearchWindowCom.IsUpdateTask; }
    }

    /// <summary>
    /// Both flags default to false; Awake also resets IgnoreNeedTicketItem, while
    /// IgnoreSettingPassword keeps whatever was set.
    /// </summary>
    public bool IgnoreNeedTicketItem { get; set; } = false;
    public bool IgnoreSettingPassword { get; set; } = false;

    /// <summary>
    /// Maps each TEXT_KEY number to its display string; filled by TextLoad and read through
    /// GetText.
    /// </summary>
    public CompactDictionary<int, string> m_TextDict;
    /// <summary>
    /// Fills m_TextDict in two passes. The first adds every TEXT_KEY value with an empty string, so
    /// every declared key has an entry. The second overwrites the keys that have a string table
    /// entry; any key not listed keeps the empty string.
    /// </summary>
    private void TextLoad()
    {
        m_TextDict = new CompactDictionary<int, string>();
        int keyCount = 0; 
        // Enum.GetValues yields the members in order of their numbers, so QUEST_ZENY at 3650 is
        // added last.
        foreach (TEXT_KEY key in System.Enum.GetValues(typeof(TEXT_KEY)))
        {
            m_TextDict.Add((int)key, string.Empty);
            keyCount++;
        }

        m_TextDict[(int)TEXT_KEY.SEL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_TITLE);
        m_TextDict[(int)TEXT_KEY.SEL_SELL] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_SELL);
        m_TextDict[(int)TEXT_KEY.SEL_BUY] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_BUY);
        m_TextDict[(int)TEXT_KEY.SEL_RCV_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_RCV_TITLE);
        m_TextDict[(int)TEXT_KEY.SEL_RCV_MSG_TIME] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_RCV_MSG_TIME);
        m_TextDict[(int)TEXT_KEY.SEL_RCV_MSG_BAG_FULL] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_RCV_MSG_BAG_FULL);
        m_TextDict[(int)TEXT_KEY.SEL_RCV_MSG_ALL_FULL] = StringTable.GetStringTable(StringTable.TableData.STALL_SEL_RCV_MSG_ALL_FULL);

        m_TextDict[(int)TEXT_KEY.SC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_TITLE);
        m_TextDict[(int)TEXT_KEY.SC_BAR_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_BAR_MSG);
        m_TextDict[(int)TEXT_KEY.SC_SELL_NOW] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_SELL_NOW);
        m_TextDict[(int)TEXT_KEY.SC_SOLD_OUT] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_SOLD_OUT);
        m_TextDict[(int)TEXT_KEY.SC_SELL_COMP_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_SELL_COMP_TITLE);
        m_TextDict[(int)TEXT_KEY.SC_SELL_COMP_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SC_SELL_COMP_MSG);

        m_TextDict[(int)TEXT_KEY.SP_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SP_TITLE);
        m_TextDict[(int)TEXT_KEY.SP_ITEMBAG] = StringTable.GetStringTable(StringTable.TableData.STALL_SP_ITEMBAG);
        m_TextDict[(int)TEXT_KEY.SP_WAERHOUSE] = StringTable.GetStringTable(StringTable.TableData.STALL_SP_WAERHOUSE);

        m_TextDict[(int)TEXT_KEY.SB_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_TITLE);
        m_TextDict[(int)TEXT_KEY.SB_CATAEGORY] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CATAEGORY);
        m_TextDict[(int)TEXT_KEY.SB_WEIGHT] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_WEIGHT);
        m_TextDict[(int)TEXT_KEY.SB_FRAME_NUM] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_FRAME_NUM);
        m_TextDict[(int)TEXT_KEY.SB_CAT_ALL] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_ALL);
        m_TextDict[(int)TEXT_KEY.SB_CAT_USE] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_USE);
        m_TextDict[(int)TEXT_KEY.SB_CAT_EQUIP] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_EQUIP);
        // The weapon and armor category labels reuse the item-detail strings, the same entries
        // ITD_WEAPON and ITD_ARMOR read further down.
        m_TextDict[(int)TEXT_KEY.SB_CAT_WEAPON] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_WEAPON);
        m_TextDict[(int)TEXT_KEY.SB_CAT_ARMOR] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_ARMOR);
        m_TextDict[(int)TEXT_KEY.SB_CAT_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_COLLECT);
        m_TextDict[(int)TEXT_KEY.SB_CAT_AVA_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_AVA_WEAPON);
        m_TextDict[(int)TEXT_KEY.SB_CAT_AVA_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_CAT_AVA_ARMOR);
        m_TextDict[(int)TEXT_KEY.SB_ERR_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_ERR_TITLE);
        m_TextDict[(int)TEXT_KEY.SB_ERR_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_ERR_MSG);
        m_TextDict[(int)TEXT_KEY.SB_NAME_BAG] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_NAME_BAG);
        m_TextDict[(int)TEXT_KEY.SB_NAME_GARAGE] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_NAME_GARAGE);
        m_TextDict[(int)TEXT_KEY.SB_BAG_BUTTON_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_SB_BAG_BUTTON_NAME);

        m_TextDict[(int)TEXT_KEY.SM_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_TITLE);
        m_TextDict[(int)TEXT_KEY.SM_PLEASE_TAP] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_PLEASE_TAP);
        m_TextDict[(int)TEXT_KEY.SM_OK] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_OK);
        m_TextDict[(int)TEXT_KEY.SM_COUNT] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_COUNT);
        m_TextDict[(int)TEXT_KEY.SM_SET_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_SET_MONEY);
        // SM_PASS_NAME, SLC_PASS_NAME and SCA_PASS_NAME all read the same STALL_PASS_NAME entry,
        // so one table change updates all three panels.
        m_TextDict[(int)TEXT_KEY.SM_PASS_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_PASS_NAME);
        m_TextDict[(int)TEXT_KEY.SM_PLEASE_TAP_PASS] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_PLEASE_TAP_PASS);
        m_TextDict[(int)TEXT_KEY.SM_RIGHT_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_RIGHT_TITLE);
        m_TextDict[(int)TEXT_KEY.SM_MONEY_INPUT_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SM_MONEY_INPUT_MSG);

        m_TextDict[(int)TEXT_KEY.SLC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SLC_TITLE);
        m_TextDict[(int)TEXT_KEY.SLC_SET_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_SLC_SET_MONEY);
        m_TextDict[(int)TEXT_KEY.SLC_MSG_1_A] = StringTable.GetStringTable(StringTable.TableData.STALL_SLC_MSG_1_A);
        m_TextDict[(int)TEXT_KEY.SLC_MSG_2] = StringTable.GetStringTable(StringTable.TableData.STALL_SLC_MSG_2);
        m_TextDict[(int)TEXT_KEY.SLC_OK] = StringTable.GetStringTable(StringTable.TableData.STALL_SLC_OK);
        m_TextDict[(int)TEXT_KEY.SLC_PASS_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_PASS_NAME);

        m_TextDict[(int)TEXT_KEY.SCD_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCD_TITLE);
        m_TextDict[(int)TEXT_KEY.SCD_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SCD_MSG);
        m_TextDict[(int)TEXT_KEY.SCD_FAIL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCD_FAIL_TITLE);
        m_TextDict[(int)TEXT_KEY.SCD_LOW_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_SCD_LOW_MONEY);
        m_TextDict[(int)TEXT_KEY.SCD_FAIL_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SCD_FAIL_MSG);

        m_TextDict[(int)TEXT_KEY.SCA_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_TITLE);
        m_TextDict[(int)TEXT_KEY.SCA_SET_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_SET_MONEY);
        m_TextDict[(int)TEXT_KEY.SCA_MSG_1] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_MSG_1);
        m_TextDict[(int)TEXT_KEY.SCA_MSG_2] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_MSG_2);
        m_TextDict[(int)TEXT_KEY.SCA_OK] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_OK);
        m_TextDict[(int)TEXT_KEY.SCA_RETURN_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_RETURN_TITLE);
        m_TextDict[(int)TEXT_KEY.SCA_RETURN_SUCCESS] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_RETURN_SUCCESS);
        m_TextDict[(int)TEXT_KEY.SCA_RETURN_WEARHOUOSE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_RETURN_WEARHOUOSE);
        m_TextDict[(int)TEXT_KEY.SCA_RETURN_FULL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_RETURN_FULL_TITLE);
        m_TextDict[(int)TEXT_KEY.SCA_RETURN_FULL_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_RETURN_FULL_MSG);
        m_TextDict[(int)TEXT_KEY.SCA_SELL_COMP_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_SELL_COMP_TITLE);
        m_TextDict[(int)TEXT_KEY.SCA_SELL_COMP_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_SCA_SELL_COMP_MSG);
        m_TextDict[(int)TEXT_KEY.SCA_PASS_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_PASS_NAME);

        m_TextDict[(int)TEXT_KEY.BCS_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_TITLE);
        m_TextDict[(int)TEXT_KEY.BCS_NEW] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_NEW);
        m_TextDict[(int)TEXT_KEY.BCS_CAT] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_CAT);
        m_TextDict[(int)TEXT_KEY.BCS_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_NAME);
        m_TextDict[(int)TEXT_KEY.BCS_MAIN_CAT] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_MAIN_CAT);
        m_TextDict[(int)TEXT_KEY.BCS_SUB_CAT] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_SUB_CAT);
        m_TextDict[(int)TEXT_KEY.BCS_SEARCH] = StringTable.GetStringTable(StringTable.TableData.STALL_BCS_SEARCH);
        // The buy-search category labels read the shared STALL_CAT entries, and several BL keys
        // below read those same entries.
        m_TextDict[(int)TEXT_KEY.BCS_USE] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_USE);
        m_TextDict[(int)TEXT_KEY.BCS_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_WEAPON);
        m_TextDict[(int)TEXT_KEY.BCS_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_ARMOR);
        m_TextDict[(int)TEXT_KEY.BCS_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_COLLECT);
        m_TextDict[(int)TEXT_KEY.BCS_HEAD] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_HEAD);
        m_TextDict[(int)TEXT_KEY.BCS_TOP] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_TOP);
        m_TextDict[(int)TEXT_KEY.BCS_BOTTOM] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_BOTTOM);
        m_TextDict[(int)TEXT_KEY.BCS_ACCESSARY] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_ACCESSARY);
        m_TextDict[(int)TEXT_KEY.BCS_ALL] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_ALL);
        m_TextDict[(int)TEXT_KEY.BCS_AVA_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_AVA_WEAPON);
        m_TextDict[(int)TEXT_KEY.BCS_AVA_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_AVA_ARMOR);

        m_TextDict[(int)TEXT_KEY.BL_TITLE_NEW] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_TITLE_NEW);
        m_TextDict[(int)TEXT_KEY.BL_TITLE_CAT] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_TITLE_CAT);
        m_TextDict[(int)TEXT_KEY.BL_TITLE_NAME] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_TITLE_NAME);
        m_TextDict[(int)TEXT_KEY.BL_UPDATE] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_UPDATE);
        m_TextDict[(int)TEXT_KEY.BL_SORT] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_SORT);
        m_TextDict[(int)TEXT_KEY.BL_NEW] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_NEW);
        m_TextDict[(int)TEXT_KEY.BL_P_UP] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_P_UP);
        m_TextDict[(int)TEXT_KEY.BL_P_DOWN] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_P_DOWN);
        m_TextDict[(int)TEXT_KEY.BL_USE] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_USE);
        m_TextDict[(int)TEXT_KEY.BL_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_WEAPON);
        m_TextDict[(int)TEXT_KEY.BL_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_ARMOR);
        m_TextDict[(int)TEXT_KEY.BL_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STALL_BL_COLLECT);
        m_TextDict[(int)TEXT_KEY.BL_AVA_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_AVA_WEAPON);
        m_TextDict[(int)TEXT_KEY.BL_AVA_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_AVA_ARMOR);
        m_TextDict[(int)TEXT_KEY.BL_HEAD] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_HEAD);
        m_TextDict[(int)TEXT_KEY.BL_TOP] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_TOP);
        m_TextDict[(int)TEXT_KEY.BL_BOTTOM] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_BOTTOM);
        m_TextDict[(int)TEXT_KEY.BL_ALL] = StringTable.GetStringTable(StringTable.TableData.STALL_CAT_ALL);

        m_TextDict[(int)TEXT_KEY.BC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BC_TITLE);
        m_TextDict[(int)TEXT_KEY.BC_USE] = StringTable.GetStringTable(StringTable.TableData.STALL_BC_USE);
        m_TextDict[(int)TEXT_KEY.BC_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STALL_BC_WEAPON);
        m_TextDict[(int)TEXT_KEY.BC_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STALL_BC_ARMOR);

        m_TextDict[(int)TEXT_KEY.BN_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BN_TITLE);
        m_TextDict[(int)TEXT_KEY.BN_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_BN_MSG);
        m_TextDict[(int)TEXT_KEY.BN_PLEASE_TOUCH] = StringTable.GetStringTable(StringTable.TableData.STALL_BN_PLEASE_TOUCH);
        m_TextDict[(int)TEXT_KEY.BN_SEARCH] = StringTable.GetStringTable(StringTable.TableData.STALL_BN_SEARCH);

        m_TextDict[(int)TEXT_KEY.BID_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_TITLE);
        m_TextDict[(int)TEXT_KEY.BID_SELLER] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_SELLER);
        m_TextDict[(int)TEXT_KEY.BID_SET_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_SET_MONEY);
        m_TextDict[(int)TEXT_KEY.BID_BUY] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_BUY);
        m_TextDict[(int)TEXT_KEY.BID_DETAIL] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_DETAIL);
        m_TextDict[(int)TEXT_KEY.BID_PREVIEW] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_PREVIEW);
        m_TextDict[(int)TEXT_KEY.BID_NONEQ] = StringTable.GetStringTable(StringTable.TableData.STALL_BID_NONEQ);

        m_TextDict[(int)TEXT_KEY.BD_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_TITLE);
        m_TextDict[(int)TEXT_KEY.BD_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_MSG);
        m_TextDict[(int)TEXT_KEY.BD_FAIL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_FAIL_TITLE);
        m_TextDict[(int)TEXT_KEY.BD_FAIL_LOW_MONEY] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_FAIL_LOW_MONEY);
        m_TextDict[(int)TEXT_KEY.BD_FAIL_END_SELL] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_FAIL_END_SELL);
        m_TextDict[(int)TEXT_KEY.BD_FAIL_BAG_FULL] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_FAIL_BAG_FULL);
        m_TextDict[(int)TEXT_KEY.BD_FAIL_FULL] = StringTable.GetStringTable(StringTable.TableData.STALL_BD_FAIL_FULL);

        m_TextDict[(int)TEXT_KEY.BPI_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BPI_TITLE);
        m_TextDict[(int)TEXT_KEY.BPI_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_BPI_MSG);
        m_TextDict[(int)TEXT_KEY.BPI_PLEASE_TAP] = StringTable.GetStringTable(StringTable.TableData.STALL_BPI_PLEASE_TAP);
        m_TextDict[(int)TEXT_KEY.BPI_DIALOG_TITLE] = StringTable.GetStringTable(StringTable.TableData.STALL_BPI_DIALOG_TITLE);
        m_TextDict[(int)TEXT_KEY.BPI_DIALOG_MSG] = StringTable.GetStringTable(StringTable.TableData.STALL_BPI_DIALOG_MSG);

        m_TextDict[(int)TEXT_KEY.BAR_ITEM_NONE] = StringTable.GetStringTable(StringTable.TableData.STALL_BAR_ITEM_NONE);
        m_TextDict[(int)TEXT_KEY.BACK] = StringTable.GetStringTable(StringTable.TableData.STALL_BACK);
        m_TextDict[(int)TEXT_KEY.CLOSE] = StringTable.GetStringTable(StringTable.TableData.STALL_CLOSE);
        m_TextDict[(int)TEXT_KEY.CANCEL] = StringTable.GetStringTable(StringTable.TableData.STALL_CANCEL);
        // OK reads the common OK string rather than a stall-specific one.
        m_TextDict[(int)TEXT_KEY.OK] = StringTable.GetStringTable(StringTable.TableData.COMMON_OK);

        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_SEX] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_EQ_CAN_SEX);
        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_LV] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_EQ_CAN_LV);
        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_JOB] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_EQ_CAN_JOB);
        m_TextDict[(int)TEXT_KEY.ITD_KIND] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_KIND);
        m_TextDict[(int)TEXT_KEY.ITD_WEAPON] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_WEAPON);
        m_TextDict[(int)TEXT_KEY.ITD_ARMOR] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_ARMOR);
        m_TextDict[(int)TEXT_KEY.ITD_HEAD] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_HEAD);
        m_TextDict[(int)TEXT_KEY.ITD_TOPS] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_TOPS);
        m_TextDict[(int)TEXT_KEY.ITD_BOTTOMS] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_BOTTOMS);
        m_TextDict[(int)TEXT_KEY.ITD_ACCESSARY] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_ACCESSARY);
        m_TextDict[(int)TEXT_KEY.ITD_USE] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_USE);
        m_TextDict[(int)TEXT_KEY.ITD_COLLECT] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_COLLECT);
        m_TextDict[(int)TEXT_KEY.ITD_QUEST] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_QUEST);
        m_TextDict[(int)TEXT_KEY.ITD_AVATAR_WEAPON] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_AVATAR_WEAPON);
        m_TextDict[(int)TEXT_KEY.ITD_AVATAR_ARMOR] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_AVATAR_ARMOR);
        m_TextDict[(int)TEXT_KEY.ITD_MAN] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_MAN);
        m_TextDict[(int)TEXT_KEY.ITD_WOMAN] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_WOMAN);
        m_TextDict[(int)TEXT_KEY.ITD_MAX_STACK] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_MAX_STACK);
        m_TextDict[(int)TEXT_KEY.ITD_WEIGHT] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_WEIGHT);
        m_TextDict[(int)TEXT_KEY.ITD_EXP] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_EXP);
        m_TextDict[(int)TEXT_KEY.ITD_MAX_LV] = StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_MAX_LV);
    }
    
    /// <summary>
    /// Valid only after Awake has run TextLoad; before that m_TextDict is null. Afterwards every
    /// TEXT_KEY member resolves, to an empty string if TextLoad gave it no text.
    /// </summary>
    public string GetText(TEXT_KEY key)
    {
        return m_TextDict[(int)key];
    }

    /// <summary>
    /// Loads the StreetStall prefab from Resources and instantiates it. Unity runs Awake during
    /// Instantiate, so the returned manager already has inst, texts and commissions set. Its panels
    /// appear only later, once the Start coroutine has finished its network steps.
    /// </summary>
    public static StreetStallManager Create()
	{
        // The cast assumes the prefab exists at this path; if Resources.Load returns null,
        // Instantiate fails before any component is returned.
        GameObject prefab = (GameObject)Resources.Load(PrefabPath.PATH_PERSONAL_RESOURCE + "StreetStall");
		GameObject createPrefab = (GameObject)Instantiate(prefab);
		return createPrefab.GetComponent<StreetStallManager>();
	}

	/// <summary>
	/// Runs once per instance before Start and sets up everything that needs no network request.
	/// </summary>
	void Awake()
	{
        inst = this;
        m_CompareItem = 0;
		m_SearchItemName = string.Empty;

		m_BlackList = new List<int>();
		// Copies only the character numbers, so the stall code can test membership without holding
		// the block list elements.
		BlackListElement[] blackList = BlackListManager.BlackList;
		for (int i = 0; i < blackList.Length; ++i)
		{
			BlackListElement black = blackList[i];
			m_BlackList.Add(black.charactor_no);
		}

		// Hides the main UI for as long as the stall is open; AllClose sets it visible again.
		UIManager.MainUIVisible = false;
        m_CheckMarketItemNo = 0;

        m_PremiumTicketItemNo = null;
        // The ticket item number is the first value of this const entry; int.Parse throws if that
        // value is not an integer.
        ConstElement premium_ticket = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PREMIUM_TICKET_ITEM_NO);
        if (premium_ticket != null)
        {
            m_PremiumTicketItemNo = int.Parse(premium_ticket.value[0]);
        }

        IgnoreNeedTicketItem = false;

        // Texts are loaded before the panels exist, so any panel set up later can read GetText.
        TextLoad();
        // Recreated on each Awake before filling, so one instance never keeps rows from an earlier
        // one.
        m_CommissionDic = new SortedDictionary<int, int>();
        CreateCommissionDic();
    }
    /// <summary>
    /// Builds m_CommissionDic from every const entry whose name contains CommissionDataName,
    /// reading value[1] as the threshold price and value[2] as the rate in percent. For example, an
    /// entry with values [x, 36, 50] adds threshold 36 with rate 50. SortedDictionary.Add throws on
    /// a second entry with the same threshold, and int.Parse throws on a non-number.
    /// </summary>
    void CreateCommissionDic()
    {
	    ConstElement[] info = GlobalResources.GLOBAL_RESOURCES.constData.elements;
	    List<ConstElement> commissions = new List<ConstElement>();
	    for (int i = 0; i < info.Length; ++i)
	    {
	        ConstElement element = info[i];
	        
	        if (element.const_name.Contains(CommissionDataName))
	        {
	            commissions.Add(element);
	        }
	    }

	    // Entries are collected first and added in a second loop; the dictionary keeps them
	    // ordered by threshold whatever the const data order.
	    foreach (var element in commissions)
	    {
	        int threshold = int.Parse(element.value[1]);//ex) 3rd key:36  
	        int rate = int.Parse(element.value[2]);     //ex) 3rd value:50  
	        m_CommissionDic.Add(threshold, rate);
	    }
	}

	/// <summary>
	/// Runs as a coroutine, so each yield waits for a network exchange. The level check must finish
	/// before CreateWindow, because m_isLevelLimit decides which panel opens first. Ticket counts
	/// are also loaded before any panel is built.
	/// </summary>
	IEnumerator Start()
	{
		// Cleared first so the flag only becomes true from this run's status response.
		m_isLevelLimit = false;

        ConstElement limit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.STALL_ABLE_LEVEL);
        if (limit != null)
        {
            // Stored on PlayerController as a shared static, not on this manager; if the const is
            // missing, no status request is made and there is no limit.
            PlayerController.LimitLv = int.Parse(limit.value[0]); 
            // The callback also refreshes the player's status from the response, so the status is
            // updated on every open of the stall when the limit const exists.
            yield return CommonApi.GetCharaStatusStart_WaitDialog(delegate (ChrStatResponsePacket chrStat) {
                PlayerController.inst.playerStatus.SetStatus(chrStat);
                // Limited only when both hold. With LimitLv 10, a base level of 8 and
                // reincarnation count 0 gives a limit; the same level with reincarnation count 1
                // does not.
                if (chrStat.inBaseLv < PlayerController.LimitLv && chrStat.inReincarnationCount <= 0) {
						m_isLevelLimit = true;
					}
            }, ConnectCancelAction);
        }

        // Waits for both inventory requests so the ticket count and UID are ready before any panel
        // reads them.
        yield return LoadPremiumTicketCount();

		CreateWindow();
	}

    /// <summary>
    /// Creates every panel, keeps each component in its field and leaves all but the starting panel
    /// inactive. The starting panel is the select window normally, or the sell check panel when the
    /// level limit applies.
    /// </summary>
    void CreateWindow()
    {
        // The select window is the root that the other panels are named against; both its
        // GameObject and component are kept.
        m_SelectObj = CommonApiBase.CreateUi("UIPrefabs/Window/ProfileWindow", "MarketWindow");
        m_SelectCom = m_SelectObj.GetComponent<StStallSelectWindow>();
        if (!m_isLevelLimit)
        {// プレイヤーレベルが足りている場合
            m_NowWindow = m_SelectObj;
        }
        else
        {// プレイヤーレベルが足りていない場合
            // When limited, the whole select window tree is deactivated and m_NowWindow is set
            // further down to the sell check panel instead.
            CommonUtilBase.SetActiveRecursively(m_SelectCom.gameObject, false);
        }
        // The panels below are made beside the select window, not in it (a name lookup finds no hidden window), so
        // that hiding one panel for the next hides no other.
        m_SelectObj.SetActive(false);

        // Left active for now; the level-limit branch below decides whether it stays visible.
        m_SellItemCheckObj = CommonApiBase.CreateUi("MarketWindow", "SellItemCheckWindow");
        m_SellItemCheckCom = m_SellItemCheckObj.GetComponent<StStallSellCheckWindow>();
        m_SellItemSelectObj = CommonApiBase.CreateUi("MarketWindow_frame", "SellItemSelectWindow");
        m_SellItemSelectCom = m_SellItemSelectObj.GetComponent<StStallSellSelectWindow>();
        m_SellItemSelectObj.SetActive(false);
        m_SellInputObj = CommonApiBase.CreateUi("MarketWindow_frame", "SellInputWindow");
        m_SellInputCom = m_SellInputObj.GetComponent<StStallInputWindow>();
        m_SellInputObj.SetActive(false);
        m_SellConfirmObj = CommonApiBase.CreateUi("MarketWindow", "SellConfirmWindow");
        // The confirm and cancel windows get their components added here with AddComponent instead
        // of fetched, so a second call on the same object would add a second component.
        m_SellConfirmCom = m_SellConfirmObj.AddComponent<StStallSellConfirmWindow>();
        m_SellConfirmObj.SetActive(false);
        m_SellCancelObj = CommonApiBase.CreateUi("MarketWindow_button", "SellCancelWindow");
        m_SellCancelCom = m_SellCancelObj.AddComponent<StStallSellCancelWindow>();
        m_SellCancelObj.SetActive(false);
        m_SellTypeSelectObj = CommonApiBase.CreateUi("MarketWindow_frame", "SellTypeSelectWindow");
        m_SellTypeSelectCom = m_SellTypeSelectObj.GetComponent<StStallSellTypeSelectWindow>();
        m_SellTypeSelectObj.SetActive(false);
        m_BuySearchSelectObj = CommonApiBase.CreateUi("MarketWindow_frame", "BuySearchSelectWindow");
        m_BuySearchSelectObj.SetActive(false);
        m_CategorySelectObj = CommonApiBase.CreateUi("MarketWindow_button", "CategorySelectWindow");       
        m_CategorySelectObj.SetActive(false);
        m_NameInputObj = CommonApiBase.CreateUi("MarketWindow_frame", "NameInputWindow");
        m_NameInputObj.SetActive(false);
        m_BuySearchWindowObj = CommonApiBase.CreateUi("UIPrefabs/Window/ProfileWindow", "BuySearchWindow");
        m_BuySearchWindowCom = m_BuySearchWindowObj.GetComponent<StStallBuySearchPageWindow>();
        m_BuySearchWindowObj.SetActive(false);
        // Also registered with AddDeleteUIObject, the only panel registered that way in this
        // method.
        m_BuyDetailWindow = CommonApiBase.CreateUi("MarketWindow", "ItemDetailWindow_market").GetComponent<StStallBuyDetailWindow>();
        m_BuyDetailWindow.gameObject.SetActive(false);
        CommonApiBase.AddDeleteUIObject(m_BuyDetailWindow.gameObject);

        // A limited player starts directly on the sell check panel and its Init coroutine, with
        // the select window kept hidden.
        if (m_isLevelLimit)
        {
            m_NowWindow = m_SellItemCheckObj;
            StartCoroutine(m_SellItemCheckCom.Init());                                               
        }
        else
        {
            // Otherwise the sell check panel is hidden recursively until ChangeSellCheckItem opens
            // it.
            CommonUtilBase.SetActiveRecursively(m_SellItemCheckObj, false);
        }
        // Shown last, after every other panel exists, and only when there is no level limit.
        m_SelectObj.SetActive(!m_isLevelLimit);
    }

    /// <summary>
    /// Tears down every panel, restores the main UI and clears the singleton. m_BuyDetailWindow is
    /// checked for null, so this may also run before CreateWindow has finished.
    /// </summary>
    public void AllClose()
    {
        // Restores the main UI that Awake hid.
        UIManager.MainUIVisible = true;

        Destroy(m_SelectObj);
        Destroy(m_SellItemCheckObj);
        Destroy(m_SellItemSelectObj);
        Destroy(m_SellInputObj);
        Destroy(m_SellConfirmObj);
        Destroy(m_BuySearchWindowObj);
        // Only the detail window is reached through a component, so it is the one guarded against
        // null before its gameObject is read.
        if (m_BuyDetailWindow != null) Destroy(m_BuyDetailWindow.gameObject);
        Destroy(m_SellCancelObj);
        Destroy(m_SellTypeSelectObj);
        Destroy(m_BuySearchSelectObj);
        Destroy(m_NameInputObj);
        Destroy(m_CategorySelectObj);
        // Cleared before this object is destroyed, so code checking inst sees no open stall from
        // here on.
        inst = null;

        Destroy(this.gameObject);            // This is the main manager for this system, so destroying it is all that should need to be done to get rid of the menu
    }

    // Select-child Open/Close--------------------
    public void ChangeSellCheckItem()
    {
        // Every Change method below follows the same order: deactivate the current panel, activate
        // and set up the next, then store it in m_NowWindow. Skipping the last step would leave
        // the next switch hiding the wrong panel.
        m_NowWindow.SetActive(false);
        m_SellItemCheckObj.SetActive(true);
        // Init is a coroutine, so the panel is active before its setup finishes.
        StartCoroutine(m_SellItemCheckCom.Init());
        m_NowWindow = m_SellItemCheckObj;
    }
    public void ChangeSellTypeSelect()
    {
        // Init here is a plain call, so the type select panel is fully set up before this method
        // returns.
        m_NowWindow.SetActive(false);
        m_SellTypeSelectObj.SetActive(true);
        m_SellTypeSelectCom.Init();
        m_NowWindow = m_SellTypeSelectObj;
    }
    public void ChangeFirstSelect()
    {
		// The select window needs no setup on return; it keeps the state it had when left.
		m_NowWindow.SetActive(false);
		m_SelectObj.SetActive(true);
        m_NowWindow = m_SelectObj;
    }

	/// <summary>
	/// isInit true opens the panel fresh. false also calls UpdateBar to refresh its bars, for a
	/// return to an already filled list.
	/// </summary>
	public void ChangeSellSelect( bool isInit )
	{
		m_NowWindow.SetActive(false);
		m_SellItemSelectObj.SetActive(true);
		// StartCoroutine runs Init up to its first yield, so FocusReset and UpdateBar below run
		// after that first part and before the rest of Init.
		StartCoroutine(m_SellItemSelectCom.Init());
		m_NowWindow = m_SellItemSelectObj;
		m_SellItemSelectCom.FocusReset();
		if (!isInit)
		{
			m_SellItemSelectCom.UpdateBar();
		}
	}


	/// <summary>
	/// isBack and the chosen bag entry are passed on to the input panel's Init to set up the price
	/// entry for that item.
	/// </summary>
	public void ChangeSellInput(bool isBack , InventoryListResponsePacket.Bag bag)
    {
        m_NowWindow.SetActive(false);
        m_SellInputObj.SetActive(true);
		m_SellInputCom.Init(isBack, bag);
        m_NowWindow = m_SellInputObj;
    }

    /// <summary>
    /// Opens the buy search panel in market-check mode for one item number. The mode is switched on
    /// both the search and detail windows before they are shown. The list is first reset without
    /// fetching and then fully initialised. The detail window is shown beside the search panel,
    /// which becomes the current panel.
    /// </summary>
    public void ChangeMarket(int itemID)
    {
        m_NowBuySearch = SerachSelect.MARKET;
        m_CheckMarketItemNo = itemID;
        m_BuySearchWindowCom.ChangeCheckMarketMode();
        m_NowWindow.SetActive(false);
        m_BuySearchWindowObj.SetActive(true);
        m_BuySearchWindowCom.NoUpdateListInit();
        m_BuySearchWindowCom.Init();
        m_BuyDetailWindow.gameObject.SetActive(true);
        m_BuyDetailWindow.ChangeCheckMarketMode();
        m_NowWindow = m_BuySearchWindowObj;
    }
    /// <summary>
    /// Returns from market-check mode to the sell input panel without calling its Init, so the
    /// input keeps what was entered. Both buy windows are switched back to normal mode for their
    /// next use.
    /// </summary>
    public void ChangeMarketToSellInput()
    {
        m_NowWindow.SetActive(false);
        m_SellInputObj.SetActive(true);
        m_BuySearchWindowCom.ChangeNormalMode();
        m_BuyDetailWindow.ChangeNormalMode();
        m_NowWindow = m_SellInputObj;
    }

    /// <summary>
    /// The password, bag entry and price gathered on earlier panels are handed to the confirm
    /// window's Init.
    /// </summary>
    public void ChangeSellConfirm(string pass, InventoryListResponsePacket.Bag bag, int price)
    {
        m_NowWindow.SetActive(false);
        m_SellConfirmObj.SetActive(true);
        m_SellConfirmCom.Init(pass, bag, price);
        m_NowWindow = m_SellConfirmObj;
    }
    /// <summary>
    /// Replaces m_SellCheckList with a new list holding only this listing before the cancel panel
    /// is set up.
    /// </summary>
    public void ChangeSellCancel(AuctionDisplayInfo auc_info)
    {
        m_NowWindow.SetActive(false);
        m_SellCancelObj.SetActive(true);
        m_SellCheckList = new List<AuctionDisplayInfo> { auc_info };
        m_SellCancelCom.Init(auc_info);
        m_NowWindow = m_SellCancelObj;
    }
    /// <summary>
    /// The buy search select, category select and name input panels are only shown; no Init is
    /// called on them here.
    /// </summary>
    public void ChangeBuySearchSelect()
    {
        m_NowWindow.SetActive(false);     
        m_BuySearchSelectObj.SetActive(true);          
        m_NowWindow = m_BuySearchSelectObj;
    }
    public void ChangeCategorySelect()
    {
        m_NowWindow.SetActive(false); 
        m_CategorySelectObj.SetActive(true);
        m_NowWindow = m_CategorySelectObj;
    }
    public void ChangeNameInput()
    {
        m_NowWindow.SetActive(false);       
        m_NameInputObj.SetActive(true);      
        m_NowWindow = m_NameInputObj;
    }	
    /// <summary>
    /// If isUpdateList is false, the list is reinitialised without fetching. Otherwise
    /// a full Init runs.
    /// </summary>
    public void ChangeBuySearch(bool isUpdateList)
    {        
            m_NowWindow.SetActive(false);
            m_BuySearchWindowObj.SetActive(true);
            // The detail window is shown together with the search panel each time, in both
            // branches.
            m_BuyDetailWindow.gameObject.SetActive(true);
        if (!isUpdateList)
        {
            m_BuySearchWindowCom.NoUpdateListInit();
        } 
        else
        {
            m_BuySearchWindowCom.Init();        
        }
        m_NowWindow = m_BuySearchWindowObj;
    }

    // Other Method--------------------
    public Coroutine InitBuyDetatil(AuctionDisplayInfo auc_item)
    {
        return StartCoroutine(m_BuyDetailWindow.Init(auc_item));
    }
    /// <summary>
    /// Puts the detail window into its no-item state.
    /// </summary>
    public void BuyDetailItemNone()
    {        
        m_BuyDetailWindow.ItemNone();
    }
    /// <summary>
    /// Null-checked so it can be called before CreateWindow or after AllClose without throwing.
    /// </summary>
    public void BuyDetailVisible(bool isVisible)
    {
        if (m_BuyDetailWindow != null)
        {
            m_BuyDetailWindow.gameObject.SetActive(isVisible);
        }
    }
    /// <summary>
    /// Shows or hides the search panel and then the detail window together; each is skipped when
    /// null.
    /// </summary>
    public void BuyWindowVisible(bool isVisible)
    {
        if (m_BuySearchWindowObj != null)
        {
            m_BuySearchWindowObj.SetActive(isVisible);
        }
        BuyDetailVisible(isVisible);
    }
    public void ChangeBuyBackKeyFlag(bool isFlag)
    {
    }

    /// <summary>
    /// Recounts premium tickets from scratch: the count and UID are reset, then the bag and the
    /// garage are requested in that order and every stack with the ticket item number is added. For
    /// example, a bag with a locked stack of 3 and an unlocked stack of 2 plus a garage stack of 4
    /// gives a count of 9, with the UID of the unlocked bag stack. Exits at once when no ticket
    /// item number is known.
    /// </summary>
    public IEnumerator LoadPremiumTicketCount()
    {
        m_PremiumTicketUID = null;
        m_PremiumTicketCount = 0;

        if (m_PremiumTicketItemNo == null)
        {
            yield break;
        }

        yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket inventory) {
            InventoryListResponsePacket.Bag[] bag = inventory.inBag;
            for (int i = 0; i < bag.Length; ++i)
            {
                InventoryListResponsePacket.Bag data = bag[i];
                if (m_PremiumTicketItemNo.Value != data.itemNo)
                {
                    continue;
                }
                m_PremiumTicketCount += data.itemCount;
                // Holds the last matching bag stack, not the first, when the bag has several.
                m_PremiumTicket_Bag = data;
                // Only the first unlocked stack sets the UID; locked stacks still count toward the
                // total.
                if (m_PremiumTicketUID == null && data.locked == false)
                {
                    m_PremiumTicketUID = data.itemUniqueNo;
                }
            }
        });

        // Runs after the bag pass, so a garage stack sets the UID only when no unlocked bag stack
        // was found.
        yield return CommonApi.ListupGarageStart(delegate (InventoryListResponsePacket.Bag[] garageItems, int garageMax) {
            InventoryListResponsePacket.Bag[] bag = garageItems;
            for (int i = 0; i < bag.Length; ++i)
            {
                InventoryListResponsePacket.Bag data = bag[i];
                if (m_PremiumTicketItemNo.Value != data.itemNo)
                {
                    continue;
                }

                m_PremiumTicketCount += data.itemCount;
                // Holds the last matching garage stack.
                m_PremiumTicket_Garage = data;
                if (m_PremiumTicketUID == null && data.locked == false)
                {
                    m_PremiumTicketUID = data.itemUniqueNo;
                }
            }
        });
    }

    /// <summary>
    /// Nullable because Bag is a value type; stays null until a matching stack has been seen.
    /// </summary>
    public InventoryListResponsePacket.Bag? PremiumTicket_Bag { get { return m_PremiumTicket_Bag; } }

    InventoryListResponsePacket.Bag? m_PremiumTicket_Bag = null;

    public InventoryListResponsePacket.Bag? PremiumTicket_Garage { get { return m_PremiumTicket_Garage; } }

    InventoryListResponsePacket.Bag? m_PremiumTicket_Garage = null;

    /// <summary>
    /// Moves both buy windows 5000 units along local x: +5000 for true and -5000 for false. Moves
    /// are relative, so calls must alternate; two true calls in a row leave them 10000 units out.
    /// Also sets the detail window's PrevCameraActive.
    /// </summary>
    public void ScreenInOutItemBuyMenu(bool isIn)
    {
        if (isIn)
        {            
            TransformExtend.AddLocalPosX(m_BuySearchWindowCom.transform, 5000f);
            TransformExtend.AddLocalPosX(m_BuyDetailWindow.transform, 5000f);
            m_BuyDetailWindow.PrevCameraActive = true;
        }
        else
        {
            TransformExtend.AddLocalPosX(m_BuySearchWindowCom.transform, -5000f);
            TransformExtend.AddLocalPosX(m_BuyDetailWindow.transform, -5000f);
            m_BuyDetailWindow.PrevCameraActive = false;
        }
    }

    /// <summary>
    /// Returns the commission rate for a price as a fraction. It walks thresholds in ascending
    /// order and keeps the rate of the last threshold strictly below the price. With rows {0:5,
    /// 1000:3, 10000:2}, a price of 500 gives 0.05 and a price of 1000 still gives 0.05, since 1000
    /// is not above 1000. A price of 0 matches nothing and returns 0 when there is no -1 row.
    /// </summary>
    public double GetCommissionPer(int price)
    {
        int per = -1;
        foreach (var commissionTh in m_CommissionDic)
        {
            // The order of the sorted dictionary lets the loop stop at the first threshold not
            // below the price.
            if (price > commissionTh.Key)
            { 
                per = commissionTh.Value;
            }
            else
            {
                break;
            }
        }

        // -1 doubles as the no-match marker, so a row whose rate is itself -1 is also treated as
        // no match. A -1 threshold is the smallest key, so the loop takes it for any price of 0 or
        // more; this fallback only reads it for lower prices.
        if (per == -1)
        {
            if (m_CommissionDic.ContainsKey(-1))
            {
                per = m_CommissionDic[-1];
            }
            else
            {
                return 0;
            }
        }

        // per / 100f is float division, so the result carries float error, such as 0.0500000007
        // for 5. Rounding to two decimals, with midpoints away from zero, returns 0.05.
        System.Double ret = System.Math.Round(per / 100f, 2, System.MidpointRounding.AwayFromZero);
        return ret;
    }

    /// <summary>
    /// Shows the connect dialog, requests the character status, stores the money from the response
    /// in m_haveMoney, then removes the dialog. Callers yield on it to read HaveMoney afterwards.
    /// </summary>
    public IEnumerator UpdateHaveMoney()
    {
        CommonUtilBase.CreateConnectDialog();
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate (ChrStatResponsePacket chrStat)
        {
            m_haveMoney = chrStat.inHaveMoney;
        }, new ChrStatRequestPacket());
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Passes the focus request on to the buy search window, which exists only after CreateWindow.
    /// </summary>
    public void ReqFocusBuyItemSelectWindow()
    {
        m_BuySearchWindowCom.ChangeFocus();
    }
}
