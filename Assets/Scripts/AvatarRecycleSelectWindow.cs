/*
 * Runs a window where the player picks avatar items from the bag or the warehouse as recycle
 * material, moving them between a left list of candidates and a right list of selected items until
 * a required count is reached, then passes the selection to a confirmation window. Awake reads the
 * required count, sets the labels, builds both scroll lists and the focus component, and Start
 * then calls Init to filter the inventory. Each later change runs through UpdateInfo, which
 * rebuilds the visible candidates, repaints both panels, sets the exchange button's state and
 * restores focus. The outcome goes to the callback given to Create, after which the window
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarRecycleSelectWindow : UiPanelControl {

	[SerializeField] private UILabel	m_LeftTitleLabel	 = null;
	[SerializeField] private UILabel 	m_RightTitleLabel	 = null;
	[SerializeField] private UILabel 	m_BagNameTextLabel	 = null;
	[SerializeField] private UILabel	m_ReferencesButtonLabel	 = null;
	[SerializeField] private UILabel 	m_ExchangeButtonLabel	 = null;
	[SerializeField] private UILabel	m_BackButtonLabel		 = null;
	[SerializeField] private UILabel	m_MessageTextLabel		 = null;
	[SerializeField] private UILabel 	m_MaterialLabel			 = null;
	[SerializeField] private UILabel 	m_MaterialCountLabel	 = null;
	
	[SerializeField] private GameObject		m_ExchangeButtonObj		 	= null;
	[SerializeField] private UISlicedSprite	m_ExchangeButtonBack	 	= null;
	
	[SerializeField] private ScrollBarPanelInfo m_AvatarScrollBarPanel	= null;
	private ScrollBarList<ItemInfoBar>			m_AvatarBarList			= null;
	/// <summary>
	/// Prefab path used for every candidate bar and for the left-side placeholder bar.
	/// </summary>
	private const string						barPath					= "ui/AvatarRecycle/AvatarRecycleItemBar";

	/// <summary>
	/// Placeholder shown in the left list when no candidate remains; CreateNotExistBar makes it at
	/// most once, and DestroyNotExistBar removes it and nulls the reference so it can be made
	/// again.
	/// </summary>
	private ItemInfoBar							m_NotExistBar			= null;
	
	[SerializeField] private ScrollBarPanelInfo m_SelectScrollBarPanel	= null;
	private ScrollBarList<ItemInfoBar>			m_SelectBarList			= null;
	
	private ItemInfoBar							m_NotSelectedBar 		= null;

	/// <summary>
	/// Candidates found by Init in the bag and the warehouse; m_CurrentItems is the side now shown,
	/// minus what is selected, and is rebuilt by UpdateCurrentItemList.
	/// </summary>
	private List<InventoryListResponsePacket.Bag>	m_BagAvaItems			= null;
	private List<InventoryListResponsePacket.Bag>	m_WareAvaItems			= null;
	private List<InventoryListResponsePacket.Bag>	m_CurrentItems			= null;
	
	/// <summary>
	/// Items chosen as material; their count is compared with m_RecycleNeedAvatarCount to enable
	/// the exchange.
	/// </summary>
	private List<InventoryListResponsePacket.Bag>	m_SelectMaterialItems	= null;

	/// <summary>
	/// Index of the last clicked left or right bar, used by UpdateFocus to put focus back near the
	/// removed bar; -1 means none. prevCurrentItemCount at -1 makes the next rebuild resize the bar
	/// space for any count of 1 or more.
	/// </summary>
	private int			leftSelectBarIndex		= -1;
	private int			prevCurrentItemCount	= -1;
	private int			rightSelectBarIndex		= -1;
	
	private SpringPosition		m_SpringPos				= null;

	/// <summary>
	/// True shows bag candidates, false warehouse ones; BagKindChange flips it.
	/// </summary>
	private bool		isBagList				= true;
	/// <summary>
	/// Default kept when the constant table has no entry.
	/// </summary>
	private int			m_RecycleNeedAvatarCount = 5;
	
	private UIFocusableComponent m_FocusCom				= null;

	private System.Action<GameConstants.WindowResult>	m_Result	= null;

	/// <summary>
	/// Instantiates the prefab and stores the callback, which every closing path calls, so windows
	/// must be opened through this method.
	/// </summary>
	public static AvatarRecycleSelectWindow Create ( System.Action<GameConstants.WindowResult> result )
	{
		AvatarRecycleSelectWindow window = CommonApiBase.CreateUi("AvatarRecycle", "AvatarRecycleSelectWindow").GetComponent<AvatarRecycleSelectWindow>();
		window.m_Result = result;
		return window;
	}

	void Start ()
	{
		// Registers this panel with the buttons that own these labels, whose names OnChildClick
		// matches; Init runs here because Awake has already built the lists.
		m_ReferencesButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_ExchangeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		Init();
	}
	
	protected override void Awake ()
	{
		base.Awake ();

		// int.Parse throws if the stored value is not an integer.
		ConstElement constElem = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.RECYCLE_NEED_AVATAR_COUNT );
		if ( constElem != null )
			m_RecycleNeedAvatarCount	 = int.Parse( constElem.value[0] );
		
		m_LeftTitleLabel.text	 = StringTable.GetStringTable	(	(StringTable.TableData)		3581	);
		m_RightTitleLabel.text	 = StringTable.GetStringTable	(	(StringTable.TableData)		1592		);
		m_BagNameTextLabel.text	 = StringTable.GetStringTable	(	(StringTable.TableData)		1605		);
		m_BackButtonLabel.text	 = StringTable.GetStringTable	(	(StringTable.TableData)			1			);
		m_MessageTextLabel.text	 = string.Format	(	StringTable.GetStringTable		(	(StringTable.TableData)		3582		),	m_RecycleNeedAvatarCount		);
		m_MaterialLabel.text	 = StringTable.GetStringTable	(	(StringTable.TableData)		3585		);
		// Counter starts at 0 of the required count; UpdateInfo rewrites it.
		m_MaterialCountLabel.text= string.Format	(	StringTable.GetStringTable		(	(StringTable.TableData)		1681		),	0,	m_RecycleNeedAvatarCount	);
		m_ReferencesButtonLabel.text = StringTable.GetStringTable(	(StringTable.TableData)		1603		);
		m_ExchangeButtonLabel.text	 = StringTable.GetStringTable(	(StringTable.TableData)		3583		);

		m_AvatarBarList = new ScrollBarList<ItemInfoBar>();
		m_AvatarBarList.Initialize( m_AvatarScrollBarPanel ); 
		// A left click moves an item into the selection, a right click moves it back; scrolling
		// repaints visible bars from the new top index.
		m_AvatarBarList.BarClickFunc = ( (GameObject bar) =>{
			BagBarSelectExec( bar );
		}		);
		m_AvatarScrollBarPanel.BarScrollFunc = UpdateAvatarPanel;
		
		m_SelectBarList = new ScrollBarList<ItemInfoBar>();
		m_SelectBarList.Initialize( m_SelectScrollBarPanel );
		m_SelectBarList.BarClickFunc = ( (GameObject bar) =>{
			SelectBarSelectExec( bar );
		}		);
		m_SelectScrollBarPanel.BarScrollFunc = UpdateSelectPanel;

		m_BagAvaItems	 = new List<InventoryListResponsePacket.Bag>();
		m_WareAvaItems	 = new List<InventoryListResponsePacket.Bag>();
		m_CurrentItems	 = new List<InventoryListResponsePacket.Bag>();
		
		m_SelectMaterialItems = new List<InventoryListResponsePacket.Bag>();
		
		// Runs last because the focus list is built from both bar lists.
		SetFocus();
	}

	/// <summary>
	/// Used after a confirmed recycle: the selection is cleared first because Init skips items
	/// already selected, then lists are rebuilt once InitExec finishes.
	/// </summary>
	IEnumerator AllInitTask ()
	{
		CommonUtilBase.CreateConnectDialog();
		m_SelectMaterialItems.Clear();
		yield return	CreateWindowManager.m_inst.InitExec();
		Init();
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Keeps bag items with positive item and unique numbers that are not locked, equipped, already
	/// selected or flagged isRecycle, and whose kind is AVATAR or AVATAR_SET.
	/// </summary>
	private void Init ()
	{
		CommonUtilBase.CreateConnectDialog();

		m_BagAvaItems.Clear();
		m_WareAvaItems.Clear();

		InventoryListResponsePacket.Bag[] bags	 = CreateWindowManager.m_inst.GetBagItems();

		for ( int i = 0; i < bags.Length; i++ )
		{
			if( bags[ i ].itemNo <= 0 )
				continue;
			if( bags[ i ].itemUniqueNo <= 0 )
				continue;
			if( bags[ i ].locked )
				continue;
			if( CreateWindowManager.m_inst.IsEquip( bags[ i ].itemUniqueNo ) )
				continue;
			if( m_SelectMaterialItems.Exists( ( InventoryListResponsePacket.Bag item ) => item.itemUniqueNo == bags[ i ].itemUniqueNo ) )
				continue;
			
			ItemElement itemElement	 = GlobalResources.GLOBAL_RESOURCES.itemData.find( bags[ i ].itemNo );
			if( itemElement.isRecycle )
				continue;
			if( itemElement.itemKind != (int)GameConstants.ITEM_KIND.AVATAR && itemElement.itemKind != (int)GameConstants.ITEM_KIND.AVATAR_SET )
				continue;

			m_BagAvaItems.Add( bags[ i ] );
		}

		// Same filter for the warehouse, except the equip check.
		bags	 = CreateWindowManager.m_inst.GetWarehouseItems();
		
		for ( int i = 0; i < bags.Length; i++ )
		{
			if( bags[ i ].itemNo <= 0 )
				continue;
			if( bags[ i ].itemUniqueNo <= 0 )
				continue;
			if( bags[ i ].locked )
				continue;
			if( m_SelectMaterialItems.Exists( ( InventoryListResponsePacket.Bag item ) => item.itemUniqueNo == bags[ i ].itemUniqueNo ) )
				continue;
			
			ItemElement itemElement	 = GlobalResources.GLOBAL_RESOURCES.itemData.find( bags[ i ].itemNo );
			if( itemElement.isRecycle )
				continue;
			if( itemElement.itemKind != (int)GameConstants.ITEM_KIND.AVATAR && itemElement.itemKind != (int)GameConstants.ITEM_KIND.AVATAR_SET )
				continue;

			m_WareAvaItems.Add( bags[ i ] );
		}

		// Creates one empty bar per bag candidate; UpdateInfo fills in their content.
		m_AvatarBarList.CreateAndSetBar( ( ItemInfoBar bar, int i ) =>{
		}	, m_BagAvaItems.Count, barPath );
		CreateNoSelectedBar();
		UpdateInfo();

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Only visible bars exist, so each is filled from m_CurrentItems starting at the top visible
	/// row; with top index 3 and five bars, items 3 to 7 are shown. Once enough items are selected
	/// every bar is disabled, blocking further choices.
	/// </summary>
	private void UpdateAvatarPanel ( int startIndex )
	{
		if ( m_CurrentItems.Count <= 0 )
			return;

		bool isExchangeOK	 = ( m_SelectMaterialItems.Count >= m_RecycleNeedAvatarCount );

		foreach ( var bar in m_AvatarBarList.list )
		{
			ItemElement itemElement	 = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_CurrentItems[ startIndex ].itemNo );
			bar.SetBag( m_CurrentItems[ startIndex ] );
			bar.SetLabel( itemElement.jpName, string.Empty );
			bar.SetEquipMark( false, string.Empty, Color.white, Color.white );
			if ( isExchangeOK )
			{ 
				bar.DisableSelect( StringTable.GetStringTable ( (StringTable.TableData)342 ) );
			}
			else
			{
				bar.EnableSelect();
			}
			
			startIndex++;
		}
	}

	private void UpdateSelectPanel ( int startIndex )
	{
		// When empty the placeholder bar stands in and is left untouched.
		if ( m_SelectMaterialItems.Count <= 0 )
			return;

		foreach ( var bar in m_SelectBarList.list )
		{
			bar.SetBag( m_SelectMaterialItems[ startIndex ] );

			ItemElement itemElement	 = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_SelectMaterialItems[ startIndex ].itemNo );
			bar.SetLabel( itemElement.jpName, string.Empty );
			bar.SetEquipMark( false, string.Empty, Color.white, Color.white );
			
			startIndex++;
		}
	}

	/// <summary>
	/// Matches by itemUniqueNo: a fully selected stack is hidden, a partly selected one is shown
	/// with the rest, so a stack of 3 with 1 selected appears with 2.
	/// </summary>
	private void UpdateCurrentItemList ()
	{
		m_CurrentItems.Clear();
		
		List<InventoryListResponsePacket.Bag>	items;
		if ( isBagList )
			items	 = m_BagAvaItems;
		else
			items	 = m_WareAvaItems;

		foreach ( var item in items )
		{
			int index	 = m_SelectMaterialItems.FindIndex( ( InventoryListResponsePacket.Bag it ) => it.itemUniqueNo == item.itemUniqueNo );
			if ( index < 0 )
			{
				m_CurrentItems.Add( item );
				continue;
			}
			
			InventoryListResponsePacket.Bag	selectItem	 = m_SelectMaterialItems[ index ];
			if ( selectItem.itemCount == item.itemCount )
			{
				continue;
			}
			else
			{
				InventoryListResponsePacket.Bag cItem = item;
				cItem.itemCount -= selectItem.itemCount;
				m_CurrentItems.Add( cItem );
			}
		}

		// Single adds and removes are handled bar by bar in the click handlers, so the bar space
		// is resized only on a jump of 2 or more or from 0 to 1; a change from 4 to 3 keeps the
		// size.
		if ( m_CurrentItems.Count <= 0 )
		{ 
			CreateNotExistBar();
		}else if ( Mathf.Abs( prevCurrentItemCount - m_CurrentItems.Count ) >= 2 || ( prevCurrentItemCount == 0 && m_CurrentItems.Count == 1 ) )
		{
			m_AvatarBarList.SetBarSpaceSize( "mChara", m_CurrentItems.Count );
		}
		prevCurrentItemCount	 = m_CurrentItems.Count;
	}

	private void UpdateInfo ()
	{
		// Must come first because both panels paint from the rebuilt lists.
		UpdateCurrentItemList();

		UpdateAvatarPanel	( m_AvatarScrollBarPanel.BarRoot.topIndex );
		UpdateSelectPanel	( m_SelectScrollBarPanel.BarRoot.topIndex );

		m_MaterialCountLabel.text	 = string.Format	( StringTable.GetStringTable( (StringTable.TableData)1681 ),  m_SelectMaterialItems.Count, m_RecycleNeedAvatarCount );

		// Below the target the exchange button is greyed and its collider off; at the target it is
		// enabled, the counter turns red and focus moves to it, with remembered indices cleared so
		// UpdateFocus does not move it back.
		if ( m_SelectMaterialItems.Count < m_RecycleNeedAvatarCount )
		{
			m_ExchangeButtonObj.GetComponent<Collider>().enabled = false;
			m_ExchangeButtonBack.color	= Color.gray;
			m_ExchangeButtonLabel.color	= Color.gray;
			m_MaterialCountLabel.color	 = Color.white;
		}
		else
		{
			m_ExchangeButtonObj.GetComponent<Collider>().enabled = true;
			m_ExchangeButtonBack.color	= Color.white;
			m_ExchangeButtonLabel.color	= Color.white;
			m_MaterialCountLabel.color	= Color.red;
	
			leftSelectBarIndex	 = -1;
			rightSelectBarIndex	 = -1;
			m_FocusCom.SelectObject( m_ExchangeButtonObj, false );
		}

		UpdateFocus();
	}


	/// <summary>
	/// Clears all left bars and shows one placeholder in off mode, scrolled to the top.
	/// </summary>
	private void CreateNotExistBar ()
	{
		m_AvatarBarList.AllBarDestroy();

		if ( m_NotExistBar == null )
		{
			m_NotExistBar = CommonApiBase.CreateUi( m_AvatarBarList.BarRoot.name, barPath, true ).GetComponent<ItemInfoBar>();
			m_NotExistBar.gameObject.name = "is not exist barLabel";
			m_AvatarBarList.AddBar( m_NotExistBar );
		}
		m_NotExistBar.SetOffMode();

		m_NotExistBar.gameObject.SetActive( true );
		m_AvatarBarList.ScrollReset();
	}

	private void DestroyNotExistBar ()
	{
		if ( m_NotExistBar != null )
		{ 
			m_AvatarBarList.DestroyBar( m_NotExistBar );
			m_NotExistBar = null;
		}
	}

	/// <summary>
	/// Same for the right list when nothing is selected.
	/// </summary>
	private void CreateNoSelectedBar ()
	{
		m_SelectBarList.AllBarDestroy();

		if ( m_NotSelectedBar == null )
		{
			m_NotSelectedBar = CommonApiBase.CreateUi( m_AvatarBarList.BarRoot.name, "mweapon01", true ).GetComponent<ItemInfoBar>();
			m_NotSelectedBar.gameObject.name = "is not selected barLabel";
			m_SelectBarList.AddBar( m_NotSelectedBar );
		}
		m_NotSelectedBar.SetOffMode();

		m_NotSelectedBar.gameObject.SetActive( true );	
		m_SelectBarList.ScrollReset();
	}

	private void DestroyNoSelectedBar ()
	{
		if ( m_NotSelectedBar != null )
		{ 
			m_SelectBarList.DestroyBar( m_NotSelectedBar );
			m_NotSelectedBar = null;
		}
	}

	/// <summary>
	/// Moves a clicked candidate to the selection: the left bar is destroyed, its Bag appended, a
	/// right bar added and the list scrolled to the bottom so the new entry shows; nothing moves
	/// once the target is met.
	/// </summary>
	private void BagBarSelectExec ( GameObject _bar )
	{
		rightSelectBarIndex	 = -1;
		DestroyNoSelectedBar();

		if ( m_SelectMaterialItems.Count >= m_RecycleNeedAvatarCount )
			return;

		var bar	 = _bar.GetComponent<ItemInfoBar>();
		leftSelectBarIndex	 = m_AvatarBarList.FindIndex( bar );
		m_AvatarBarList.DestroyBar( bar );
		m_SelectMaterialItems.Add( bar.Bag );
		m_SelectBarList.CreateAddBar( "mweapon01" );
		m_SelectBarList.RepositionBottom();

		UpdateInfo();
	}

	/// <summary>
	/// Reverse move: the item is removed from the selection and a left bar re-added without moving
	/// the scroll; an emptied selection restores its placeholder.
	/// </summary>
	private void SelectBarSelectExec ( GameObject bar )
	{
		leftSelectBarIndex	 = -1;
		DestroyNotExistBar();
		var itemInfoBar	 = bar.GetComponent<ItemInfoBar>();
		rightSelectBarIndex	 = m_SelectBarList.FindIndex( itemInfoBar );
		m_SelectBarList.DestroyBar( itemInfoBar );
		m_SelectMaterialItems.Remove( itemInfoBar.Bag );
		m_AvatarBarList.CreateAddBar( barPath );
		m_AvatarBarList.RepositionHoldScroll();
		if ( m_SelectMaterialItems.Count <= 0 )
		{
			CreateNoSelectedBar();
		}
		UpdateInfo();
	}

	/// <summary>
	/// Any button click drops remembered bar focus first.
	/// </summary>
	public override void OnChildClick ( GameObject component )
	{
		rightSelectBarIndex	 = -1;
		leftSelectBarIndex = -1;

		string objname = component.name;
		if ( objname == "ReferencesButton" )
		{				
			BagKindChange ();
			m_AvatarBarList.ScrollReset();
		}else if ( objname == "ExchangeButton" )
		{
			if ( m_SelectMaterialItems.Count >= m_RecycleNeedAvatarCount )
			{
				// The window is hidden while the confirmation is open and receives an array copy
				// of the selection. YES reshows it and rebuilds from scratch, EXIT reshows it with
				// the selection kept, and any other result reports NO and closes.
				gameObject.SetActive( false );
				AvatarRecycleEnterWindow.Create( (GameConstants.WindowResult res) =>
				{ 
					if ( res == GameConstants.WindowResult.YES )
					{
						gameObject.SetActive( true );
						StartCoroutine( AllInitTask () );
					}else if( res == GameConstants.WindowResult.EXIT )
					{
						gameObject.SetActive( true );
					}else
					{
						m_Result( GameConstants.WindowResult.NO );
						Destroy( gameObject );
					}
				} , m_SelectMaterialItems.ToArray() );
			}
		}else if ( objname == "Btn_CloseWindow" )
		{
			m_Result( GameConstants.WindowResult.EXIT );
			Destroy( gameObject );
		}
	}
	
	/// <summary>
	/// Resetting prevCurrentItemCount to -1 forces the bar space to be resized for the other
	/// source's count.
	/// </summary>
	private void BagKindChange ()
	{
		isBagList = !isBagList;
		DestroyNotExistBar();
		prevCurrentItemCount	 = -1;

		if( isBagList )
			m_ReferencesButtonLabel.text	 = StringTable.GetStringTable ( (StringTable.TableData)1603);
		else
			m_ReferencesButtonLabel.text	 = StringTable.GetStringTable ( (StringTable.TableData)1604);
		UpdateInfo();
	}

	public override void OnBackKey ()
	{
		// Ignored while an overlay panel is open.
		if ( OverlayUiPanelControl.isExist )
			return;
		
		m_Result( GameConstants.WindowResult.EXIT );
		Destroy( gameObject );
	}

	private void SetFocus ()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Normal, gameObject );
		m_AvatarBarList.SetFocusMoveAction( m_FocusCom );
		m_SelectBarList.SetFocusMoveAction( m_FocusCom );
		UpdateFocus();
	}

	/// <summary>
	/// Order matters for navigation: references button, left bars, right bars, exchange button,
	/// back button.
	/// </summary>
	private List<GameObject> GetFocusObjList ()
	{
		List<GameObject>	recList	 = new List<GameObject>();

		recList.Add( m_ReferencesButtonLabel.transform.parent.gameObject );
		recList.AddRange( m_AvatarBarList.GetFocusList() );
		recList.AddRange( m_SelectBarList.GetFocusList() );
		recList.Add( m_ExchangeButtonObj );
		recList.Add( m_BackButtonLabel.transform.parent.gameObject ); 
		
		return recList;
	}

	/// <summary>
	/// Bars are created and destroyed on every move, so the focus parts are rebuilt each time. A
	/// remembered index is clamped to the last bar, so removing index 3 from four bars focuses
	/// index 2; otherwise the prior selection is kept.
	/// </summary>
	private void UpdateFocus ()
	{
		GameObject focusObj	 = m_FocusCom.selectedObject;
		m_FocusCom.SetParts( GetFocusObjList(), true );

		if ( leftSelectBarIndex >= 0 )
		{
			if ( leftSelectBarIndex >= m_AvatarBarList.listCount )
				leftSelectBarIndex	 = m_AvatarBarList.listCount - 1;
			focusObj	 = m_AvatarBarList.GetBarObject( leftSelectBarIndex );
		}
		else if ( rightSelectBarIndex >= 0 )
		{
			if ( rightSelectBarIndex >= m_SelectBarList.listCount )
				rightSelectBarIndex	 = m_SelectBarList.listCount - 1;
			focusObj	 = m_SelectBarList.GetBarObject( rightSelectBarIndex );
		}

		if ( focusObj != null )
			m_FocusCom.SelectObject( focusObj, false );

		UpdateFocusLink();
	}

	/// <summary>
	/// Re-links both lists' bars to the references and exchange buttons after the bar set changes.
	/// </summary>
	private void UpdateFocusLink ()
	{
		m_FocusCom.ResetItemLinkElem();
		m_AvatarBarList.SetFocusLink( m_FocusCom, m_ReferencesButtonLabel.transform.parent.gameObject, m_ExchangeButtonObj );
		m_SelectBarList.SetFocusLink( m_FocusCom, m_ReferencesButtonLabel.transform.parent.gameObject, m_ExchangeButtonObj );
	}
}
