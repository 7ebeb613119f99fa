/*
 * Shows a panel that lists the items attached to an equipment item's slots and lets the player
 * pick one before going on. Create instantiates the panel, and Init stores the caller's data,
 * builds one SlotItemBar per filled slot and sets cursor focus over the bars and the two buttons.
 * A bar click reaches ChangeSelectItem through the callback set in Awake, and that method
 * highlights the bar and fills the detail area through SetItem. The confirm button hands the
 * chosen item to a check window or an OK window, and each exit reports to m_result and destroys
 * the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotItemSelectExec : UiPanelControl 
{
	[SerializeField]
	private UILabel m_leftTitleLabel;
	[SerializeField]
	private UILabel m_rightTitleLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;
	[SerializeField]
	private UILabel m_enterButtonLabel;
	[SerializeField]
	private UILabel m_messageTextLabel;
	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;
	[SerializeField]
	private UILabel m_selectItemNameLabel;
	[SerializeField]
	private UILabel m_selectItemEffectLabel;
	[SerializeField]
	private UISprite m_selectItemTexture;
	[SerializeField]
	private UISprite m_selectItemFrameTexture;
	[SerializeField]
	private UILabel m_slotItemInfoLabel;

	/// <summary>
	/// Bars in creation order, so each bar's index equals its position here and ChangeSelectItem
	/// can bound-check against Count.
	/// </summary>
	private List<SlotItemBar> m_barList;
	private GameObject m_barPrefab;
	private ItemInfo m_itemInfo;
	private ItemElement m_element;
	private ItemInfo m_slotItemInfo;
	private int m_slotAttachCount;
	/// <summary>
	/// Set only by SetItem, and read by OnChildClick when the player confirms.
	/// </summary>
	private ItemInfo m_selectItemInfo;
	private InventoryListResponsePacket.Bag m_Bag;
	private string m_elementIconPath;
	private System.Action<GameConstants.WindowResult> m_result;
	private ItemDetailWindow.ItemDetailWindowMode m_windowMode;
	private UIFocusableComponent m_FocusCom;
	
	public static SlotItemSelectExec Create(
		System.Action<GameConstants.WindowResult> res
		,ItemInfo slotItemInfo
		,ItemInfo itemInfo
		, ItemDetailWindow.ItemDetailWindowMode windowMode
		, string elementIconPath
		, InventoryListResponsePacket.Bag bag)
	{
		// Init runs right away, so the returned window already holds its bars and focus.
		SlotItemSelectExec wnd = CommonApiBase.CreateUi("SlotItemSelectPanel", "UI/Windows/").GetComponent<SlotItemSelectExec>();
		wnd.Init(res , slotItemInfo ,itemInfo, windowMode,elementIconPath,bag);
		
		return wnd;
	}
	
	private void Init(System.Action<GameConstants.WindowResult> res
		, ItemInfo slotItemInfo
		, ItemInfo itemInfo
		, ItemDetailWindow.ItemDetailWindowMode windowMode
		, string elementIconPath
		, InventoryListResponsePacket.Bag bag)
	{
		m_result = res;
		m_slotItemInfo = slotItemInfo;
		m_itemInfo = itemInfo;
		m_windowMode = windowMode;
		m_Bag = bag;
		m_elementIconPath = elementIconPath;
		UpdateInfo();
	}
	
	// Awake
	protected override void Awake() 
	{
		base.Awake();
		
		m_leftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.WINDOW_COMMON_ATTACHED_ITEMLIST);
		m_enterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_COMMON_ATTACHED_ITEMLIST );
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_COMMON_CLOSE);
		m_messageTextLabel.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_COMMON_SLOT_SELECT_MESSAGE);
		
		// Routes bar clicks to ChangeSelectItem and ignores clicked objects that have no
		// SlotItemBar.
		m_ScrollBarPanel.BarClickFunc = (GameObject bar) => {
			SlotItemBar barExec = bar.GetComponent<SlotItemBar>();
			if(barExec != null)
			{
				ChangeSelectItem( barExec.GetBarIndex() );	
			}
		};
	}
	
	private void UpdateInfo()
	{
		CreateBar();
		// Focus comes after CreateBar because GetFocusObjList reads m_barList.
		SetFocus();
	}
	
	private void CreateBar()
	{
		m_barPrefab = (GameObject)Resources.Load("UI/Prefabs/" + "SlotItemBar");
		m_barList = new List<SlotItemBar>();
		
		// Kind 2 reads slot numbers from weoinResPacket and kind 3 from clothResPacket; any other
		// kind builds no bars and selects nothing.
		if( m_itemInfo.m_itemKind == 2)
		{
			int[] slotItemPosList = m_itemInfo.weoinResPacket.slot_item_no;
			for(int i = 0; i < slotItemPosList.Length; ++i )
			{
				int itemNo = slotItemPosList[i];
				// Slot values of zero or below are skipped, so slots {5, 0, 7} give two bars, with
				// indices 0 and 1, for items 5 and 7.
				if(itemNo > 0)
				{
					var barObject = ChatWindowExec.CreatePreUI(m_barPrefab, m_ScrollBarPanel.BarRoot.transform );
					SlotItemBar bar = barObject.GetComponent<SlotItemBar>();
					bar.SetSlotSelectExec(this, m_barList.Count);
					bar.SetItem( itemNo );
					m_barList.Add( bar );
						
					// Lets dragging a bar scroll the panel it sits in.
					UIDragPanelContents drag = barObject.gameObject.AddComponent<UIDragPanelContents>();
					drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
					m_ScrollBarPanel.AddBar(barObject);
				}
			}
		}
		else if (m_itemInfo.m_itemKind == 3)
		{
			int[] slotItemPosList = m_itemInfo.clothResPacket.slot_item_no;
			for(int i = 0; i < slotItemPosList.Length; ++i )
			{
				int itemNo = slotItemPosList[i];
				if(itemNo > 0)
				{
					var barObject = ChatWindowExec.CreatePreUI(m_barPrefab, m_ScrollBarPanel.BarRoot.transform );
					SlotItemBar bar = barObject.GetComponent<SlotItemBar>();
					bar.SetSlotSelectExec(this, m_barList.Count);
					bar.SetItem( itemNo );
					m_barList.Add( bar );
						
					UIDragPanelContents drag = barObject.gameObject.AddComponent<UIDragPanelContents>();
					drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
					m_ScrollBarPanel.AddBar(barObject);
				}
			}
		}
		
		// Preselects the first bar, so m_selectItemInfo is set whenever at least one bar exists.
		if( m_barList.Count > 0 )
		{
			ChangeSelectItem(0);
		}
		m_ScrollBarPanel.ScrollReset();
	}
	
	
	public void ChangeSelectItem(int barIndex)
	{
		// Out-of-range indices are ignored and the current selection stays unchanged.
		if( barIndex < 0)
			return;
		
		if( barIndex >= m_barList.Count)
			return;
				
		// Every bar is visited, so only the matching one is marked selected and all others are
		// cleared.
		foreach(var bar in m_barList)
		{
			if( bar.GetBarIndex() == barIndex )
			{
				SetItem( bar.GetItemInfo() );
				bar.ChangeSelected(true);
			}
			else
			{
				bar.ChangeSelected(false);
			}
		}
	}
	
	private void SetItem(ItemInfo itemInfo)
	{
		string effectText = string.Empty;
		
		m_selectItemInfo = itemInfo;
		m_rightTitleLabel.text = m_selectItemInfo.m_itemName;
		m_selectItemNameLabel.text = m_selectItemInfo.m_itemName;
		
		// The item's generalValue1 serves as the slot buff id; if either lookup misses, the label
		// gets an empty string.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_selectItemInfo.m_itemNo);
		if( itemElement != null )
		{
			int buffId = itemElement.generalValue1;
			SlotBuffElement slotBuff = GlobalResources.GLOBAL_RESOURCES.slotBuffData.find( buffId );
			if( slotBuff != null )
			{
				effectText = effectText + slotBuff.buff_info_text;
			}
		}
		m_slotItemInfoLabel.text = effectText;
		
		AtlasResources.inst.SetItemSpriteAtlas(m_selectItemTexture, m_selectItemInfo.m_itemTexture);
	}
	
	public void Exec(bool in_active)
	{
		// Toggles only when the state differs.
		if (gameObject.activeInHierarchy != in_active)
		{
			CommonUtilBase.SetActiveRecursively(gameObject, in_active);
		}
	}
	
	public override void OnChildClick( GameObject component )
	{
		string componentName = component.name;
		
		if( componentName.Equals("GoodButton") )
		{
			// The panel is hidden rather than destroyed, and the follow-up window's callback
			// destroys it.
			Exec(false);
			
			if( m_windowMode == ItemDetailWindow.ItemDetailWindowMode.SlotDetachItem)
			{
				ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_selectItemInfo.m_itemNo );
				ItemElement element2 = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_slotItemInfo.m_itemNo );
				
				// When both item records exist and CheckItemOver on the weight difference
				// (selected minus slot item, e.g. 3 - 5 = -2) returns false, an OK message is
				// shown instead of the check window.
				if( element != null && element2 != null
					&& !ItemBagUIManager.m_inst.CheckItemOver(element.weight - element2.weight, 1) )
				{
					OkWindowExec.Create(
						(_bool) => {
							m_result(GameConstants.WindowResult.GOOD);
							Destroy( gameObject );
						} ,StringTable.GetStringTable( StringTable.TableData.WINDOW_OK_CAPTION)
						, StringTable.GetStringTable(StringTable.TableData.WINDOW_OK_MESSAGE_CONFIRM));
					return;
				}
			}
			
			System.Action<GameConstants.WindowResult> action = new System.Action<GameConstants.WindowResult>(
			(res) => {
				m_result(res);
				Destroy( gameObject );
			});
					
			// The last argument is true only when arousal_count is present and above zero.
			SlotItemCheckExec.Create(
				action
				,m_slotItemInfo
				,m_selectItemInfo
				,m_itemInfo
				,m_windowMode
				,m_elementIconPath
				,m_Bag.monster_type
				,m_Bag.arousal_count.HasValue && m_Bag.arousal_count.Value > 0);
		}
		else if( componentName.Equals("Close"))
		{
			// Close and the back key both report GOOD before destroying the panel.
			m_result( GameConstants.WindowResult.GOOD );
			Destroy( gameObject );
		}
	}
	
	public override void OnBackKey()
	{
		m_result( GameConstants.WindowResult.GOOD );
		Destroy( gameObject );
	}
	
		
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.CURSOR_BUTTON , this.gameObject );
	}
	
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		
		foreach(var itemBar in m_barList)
		{
			focusObjs.Add( itemBar.gameObject );
		}
		
		// The buttons are taken as the parents of their labels and are added after all bars, close
		// first and then enter.
		focusObjs.Add( m_closeButtonLabel.transform.parent.gameObject );
		focusObjs.Add( m_enterButtonLabel.transform.parent.gameObject );
		
		return focusObjs;
	}
}
