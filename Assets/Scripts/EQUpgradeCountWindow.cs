/*
 * Lets the player pick how many units of one inventory item to add to or remove from the upgrade
 * materials, alongside a description panel and an experience bar. The caller sets ItemBar, then
 * MaxCnt, then calls Init with a mode. That order matters because the MaxCnt setter reads the item
 * number and Init reads MaxCnt. Init labels the OK button, fixes the minimum count at 1, presets
 * the current count and starts loading the description. OK writes the chosen count into the item's
 * bag and passes it to the manager's item select window as an add or a remove. Then the manager
 * switches windows.
 */
#region コンパイラによって生成されたクラス

using System.Collections.Generic;
using UnityEngine;

#endregion

public class EQUpgradeCountWindow : UiPanelControl
{

	#region 変数
    #region const
    private const string FILL_SLOT_ICON = "Jewel_yellow";
	private const string EMPTY_SLOT_ICON = "Jewel_space";
    private const string BLUE_COLOR = "[4CCCFF]";
    #endregion
    //==========加算時間
    public const float COUNT_INTERVAL_TIME_NORMAL = 0.25f;
    public const float COUNT_INTERVAL_TIME_FAST = 0.05f;

	//==========テキスト

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_OKLabel;

	[SerializeField]
	private UILabel m_CancelLabel;

	[SerializeField]
	private UILabel m_CountLabel;

	//==============
	// アイテム
	//=============
	
	private EQUpgradeItemBar m_itemBar;
	
	/// <summary>
	/// Set through ItemBar. The MaxCnt setter, DescSet and ClickOK all read it.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Item;


	/// <summary>
	/// Written by Init and read by ClickOK to choose between MaterialAdd and MaterialRemove.
	/// </summary>
	private WINDOW_MODE m_Mode;
	
	
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;
	
	[SerializeField]
	private DispItemBarBase m_DispItemBarBase;

	[SerializeField]
	private CountInput m_CountInput;


	/// <summary>
	/// 経験値バー
	/// </summary>
	[SerializeField]
	private UISlider m_ExpBar;
	/// <summary>
	/// Holds the last description delivered by the SetDescription callback.
	/// </summary>
	private ItemDescription.ItemDescInfo m_ItemDescInfo;
	
	private readonly string WAKU_WHITE = "";
	private readonly string WAKU_BLUE  = "";

    #endregion

    //=========================プロパティ=======================
    public EQUpgradeItemBar ItemBar
	{
		set
		{
			m_itemBar = value;
			m_Item = m_itemBar.Item;
		}
		get
		{
			return m_itemBar;
		}
	}
	
	/// <summary>
	/// The setter clamps the requested value to the item's maxStack. For example, a value of 50
	/// with a maxStack of 10 gives 10.
	/// </summary>
	public int MaxCnt
	{
		set
		{
			m_CountInput.MaxCnt = value;
			
			ItemElement itemElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
			if (itemElem.maxStack < m_CountInput.MaxCnt)
			{
				m_CountInput.MaxCnt = itemElem.maxStack;
			}
		}
		get
		{
			return m_CountInput.MaxCnt;
		}
	}
	
	public enum WINDOW_MODE
	{
		
		ADD	= 0,
		DEL,
		
	}
	
	private enum BUTTON_KIND
	{
		
		UP = 0,
		DOWN,
	}

    //==========================メソッド===========================
	#region 基本
    /// <summary>
    /// 描画するより前の初期化関数。
    /// </summary>
    protected override void Awake()
    {
		
        base.Awake();
		
		SetFocus();
    }
	
    /// <summary>
    /// 最初の描画の前に一度実行されるStart関数。
    /// </summary>
    private void Start()
    {
		SetText();
    }
	#endregion
	

	private void SetText()
	{
		EQUpgradeWindowManager mane = EQUpgradeWindowManager.inst;
		
		m_TitleLabel.text = mane.GetText(EQUpgradeWindowManager.TEXT_KEY.CNT_TITLE);
		m_CancelLabel.text = mane.GetText(EQUpgradeWindowManager.TEXT_KEY.CNT_CANCEL);
		m_CountLabel.text = mane.GetText(EQUpgradeWindowManager.TEXT_KEY.CNT_COUNT);
		
	}


	/// <summary>
	/// Must follow the MaxCnt setup. With ADD the count starts at the maximum, and with DEL it
	/// starts at the minimum of 1.
	/// </summary>
	public void Init(WINDOW_MODE mode)
	{
		EQUpgradeWindowManager mane = EQUpgradeWindowManager.inst;
		

		m_Mode = mode;
		
		if (mode == WINDOW_MODE.ADD)
		{
			m_OKLabel.text = mane.GetText(EQUpgradeWindowManager.TEXT_KEY.CNT_SELECT);
		}
		else
		{
			m_OKLabel.text = mane.GetText(EQUpgradeWindowManager.TEXT_KEY.CNT_DELETE);
		}
		
		// Keeps the count from going below one unit.
		m_CountInput.MinCnt = 1;
		m_CountInput.NowCnt = ((int)mode) == 0 ? m_CountInput.MaxCnt : 1; 

		DescSet();
	}
	
	
	/// <summary>
	/// Loads the description asynchronously. The callback stores the info, shows its text, fills
	/// the item bar, and maps the 0–100 exp_per onto the 0–1 slider, so 30 becomes 0.3.
	/// </summary>
	private void DescSet()
	{
		
		StartCoroutine(ItemDescription.SetDescription(m_Item, 0, (info) => {
			
			m_ItemDescInfo = info;
			
			m_ItemDescPanel.DescText = info.desc;
			
			ItemElement baseElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
			m_DispItemBarBase.SetItemDescInfo(info, baseElem);
			m_ExpBar.sliderValue = (float)info.exp_per / 100;
		}));
	}



	/// <summary>
	/// Only the OK and Cancel image names trigger an action. Any other child click is ignored.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		string name = component.name;

		//OK 
		if (name == IMG_OK) 
		{
			ClickOK();
			return;

		}
		
		//キャンセル 
		if (name == IMG_CANCEL) 
		{
			EQUpgradeWindowManager.inst.ChangeItemSelectWindow(false);
			return;
		}
	}


	//戻るキー
	public override void OnBackKey()
	{
		//アイテム選択ウインドウに戻る
		EQUpgradeWindowManager.inst.ChangeItemSelectWindow(false);
	}


	/// <summary>
	/// The select window is active only while MaterialAdd or MaterialRemove runs, and is turned off
	/// before ChangeItemSelectWindow(true). Cancel and the back key call the same manager method
	/// with false.
	/// </summary>
	private void ClickOK()
	{
		
		EQUpgradeWindowManager mane = EQUpgradeWindowManager.inst;
		
		//指定アイテムウインドウの表示
		mane.ItemSelectWindow.gameObject.SetActive(true);

		InventoryListResponsePacket.Bag baseBag = m_Item;
		
		// The chosen count overwrites itemCount on the bag handed to the select window.
		baseBag.itemCount = m_CountInput.NowCnt;

		if (m_Mode == WINDOW_MODE.ADD)
		{
			mane.ItemSelectWindow.MaterialAdd(baseBag);
		}
		else
		{
			mane.ItemSelectWindow.MaterialRemove(baseBag);
		}
		
		mane.ItemSelectWindow.gameObject.SetActive(false);

		//数量指定ウインドウを閉じる
		mane.ChangeItemSelectWindow(true);
	}
	
	
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Arrow, gameObject);
	}
	
	/// <summary>
	/// The focus list runs from the description panel's objects through the count input's objects,
	/// then the OK button, then the Cancel button. Each button is the parent of its label.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();
		
		objList.AddRange(m_ItemDescPanel.GetFocusObjList());
		objList.AddRange(m_CountInput.GetFocusObjList());
		objList.Add(m_OKLabel.transform.parent.gameObject);
		objList.Add(m_CancelLabel.transform.parent.gameObject);
		
		return objList;
	}

    ////=========================　メソッド終了　===============
}
