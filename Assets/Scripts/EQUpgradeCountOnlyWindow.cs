/*
 * Lets the player pick how many units of one inventory item to add to or remove from the upgrade
 * materials, with no description text shown. The caller sets ItemBar first, then MaxCnt, then
 * calls Init with a mode, because MaxCnt reads the item number and Init reads MaxCnt. Init labels
 * the OK button, presets the count and starts a coroutine that fills the item bar. On OK, the
 * chosen count is written into the item's bag and handed to the manager's item select window as an
 * add or a remove. Then the manager switches windows.
 */
#region コンパイラによって生成されたクラス

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class EQUpgradeCountOnlyWindow : UiPanelControl
{

	#region 変数

    #region static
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
	/// Bag taken from the item bar. The MaxCnt setter, BarParamSet and ClickOK all read it, so
	/// ItemBar must be set before any of them runs.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Item;


	/// <summary>
	/// Set only in Init. ClickOK reads it to choose between MaterialAdd and MaterialRemove.
	/// </summary>
	private WINDOW_MODE m_Mode;
	private BUTTON_KIND m_ButtonKind;


	/// <summary>
	/// 経験値バー
	/// </summary>
	[SerializeField]
	private UISlider m_ExpBar;

	/// <summary>
	/// 数量入力窓
	/// </summary>
	[SerializeField]
	private CountInput m_CountIntput;
	
	[SerializeField]
	private DispItemBarBase m_ItemBarBase;
	
	UIFocusableComponent m_FocusCom;


    #endregion

    //=========================プロパティ=======================
    public EQUpgradeItemBar ItemBar
	{
		// Caches the bar's Item so later steps do not go through the bar again.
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
	
	public int MaxCnt
	{
		// Clamps the requested maximum to the item's maxStack. For example, a value of 99 with a
		// maxStack of 20 leaves MaxCnt at 20. A value already below maxStack is kept as given.
		set
		{
			m_CountIntput.MaxCnt = value;

			ItemElement itemElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
			if (itemElem.maxStack < m_CountIntput.MaxCnt)
			{
				m_CountIntput.MaxCnt = itemElem.maxStack;
			}
		}
		
		get
		{
			return m_CountIntput.MaxCnt;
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
	/// Expects MaxCnt to be set already. ADD starts the count at that maximum, and DEL starts it at
	/// 1.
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

		// The experience bar is hidden here, but BarParamSet still writes its slider value.
		CommonUtilBase.SetActiveRecursively(m_ExpBar.gameObject, false);
		
		m_CountIntput.NowCnt = ((int)mode) == 0 ? m_CountIntput.MaxCnt : 1; 

		StartCoroutine(BarParamSet());

	}
	
	/// <summary>
	/// Waits on SetDescription. Its callback fills the item bar and sets the slider to exp_per /
	/// 100, cast to float first so that 45 gives 0.45 and not the integer result 0.
	/// </summary>
	private IEnumerator BarParamSet()
	{
		yield return ItemDescription.SetDescription(m_Item, 0, (info) => {

			ItemElement baseElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
			
			m_ItemBarBase.SetItemDescInfo(info, baseElem);
			
			//バー
			m_ExpBar.sliderValue = (float)info.exp_per / 100;

			
		}, false);
	}

	/// <summary>
	/// Only the OK and Cancel image names are handled. Clicks on any other child do nothing.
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
	/// The select window is switched active just for the add or remove call, then deactivated again
	/// before the manager changes windows with true. Cancel and the back key pass false instead.
	/// </summary>
	private void ClickOK()
	{
		
		EQUpgradeWindowManager mane = EQUpgradeWindowManager.inst;
		
		InventoryListResponsePacket.Bag baseBag = m_Item;
		
		mane.ItemSelectWindow.gameObject.SetActive(true);

		// The count the player chose replaces itemCount on the bag before it is passed on.
		baseBag.itemCount = m_CountIntput.NowCnt;
		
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
	/// The focus list holds the count input's objects, then the OK button, then the Cancel button.
	/// Each button is the parent of its label.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();
		
		objList.AddRange(m_CountIntput.GetFocusObjList());
		objList.Add(m_OKLabel.transform.parent.gameObject);
		objList.Add(m_CancelLabel.transform.parent.gameObject);
		
		return objList;
	}

    ////=========================　メソッド終了　===============
}
