/*
 * Drives the panel where the player picks material equipment for an avatar recycle recipe, using a
 * filtered select window of possessed items and a list window of chosen materials. Init builds
 * three filters on top of BaseFilter and one bar per possessed item. Each bar holds a callback
 * object that moves it between the two windows. The two callback classes swap each other in on
 * every move, and the select button is enabled only while the material list reports itself full.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarRecycle2MaterialAvatarSelect : UiPanelControl
{
	[SerializeField]
	private AvatarRecycle2AvatarSelectWindow m_select_window;
	[SerializeField]
	private AvatarRecycle2MaterialAvatarListWindow m_list_window;

	private AvatarRecycle2Manager m_manager = null;

	private UIFocusableComponent m_focus = null;

	protected override void Awake()
	{
		base.Awake();

		// The manager is taken from the grandparent object. Init, BaseFilter and the button
		// callbacks all use it, so this panel must sit two levels under an AvatarRecycle2Manager.
		m_manager = transform.parent.parent.gameObject.GetComponent<AvatarRecycle2Manager>();
	}

	private void Start()
	{
		m_select_window.title_label_text = StringTable.GetStringTable(StringTable.TableData.eGROW_CREATE_SELECT_MATERIAL);//長期猟で狩った作り直す装備を作成
		m_select_window.category_button_label_text = StringTable.GetStringTable(StringTable.TableData.eGROW_MATERIAL_CATEGORY) + ":" + StringTable.GetStringTable(StringTable.TableData.eGROW_MATERIAL_STORAGE);
		m_select_window.select_button_label_text = StringTable.GetStringTable(StringTable.TableData.eGROW_CREATE_COMPLETE_SELECT);//選択を完了
		m_select_window.back_button_label_text = StringTable.GetStringTable(StringTable.TableData.eBACK);//戻る

		// Back returns to base avatar selection, the same as OnBackKey, and select moves on to the
		// material confirmation step.
		m_select_window.AddButtonClickCallBack("back_button", ( )=>{
			m_manager.ChangeBaseAvatarSelect();
		});

		m_select_window.AddButtonClickCallBack("select_button", ( )=>{
			m_manager.ChangeMaterialAvatarConfirmation();
		});
	}

	public void Init( int id )
	{
		AvatarRecycle2Element element = GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find( id, AvatarRecycle2Data.SearchType.eRECIPE_ID );

		// Resolves the recipe by its id and forwards its created item, category, sub-category and
		// cost to the overload below.
		Init( element.create_item, element.base_item, (byte)element.material_category, (byte)element.material_sub_category, (int)element.cost_amount );
	}

	public void Init( int create_item_no, int base_item_no, byte item_kind, byte item_sub_kind, int cost_amount )
	{
		// The list window is given the created item and the cost amount before any bar can be
		// moved into it.
		m_list_window.Init( create_item_no, cost_amount );

		// All three filters run BaseFilter first, and the second and third then keep only items
		// whose filter field is equipment or warehouse respectively.
		ScrollBarPagePanel.FilterInfo[] filter_infos = new ScrollBarPagePanel.FilterInfo[3];

		filter_infos[0] = new ScrollBarPagePanel.FilterInfo( StringTable.GetStringTable( StringTable.TableData.eALL ), ( object metaObject )=>{//[すべて]
			return BaseFilter( create_item_no, item_kind, item_sub_kind, (AvatarRecycle2AvatarBar.BarMetaData)metaObject );
		});

		filter_infos[1] = new ScrollBarPagePanel.FilterInfo( StringTable.GetStringTable( StringTable.TableData.eGROW_MATERIAL_CATEGORY ), ( object metaObject )=>{//[カテゴリ:条件]
			AvatarRecycle2AvatarBar.BarMetaData meta_data = (AvatarRecycle2AvatarBar.BarMetaData)metaObject;
			
			if( !BaseFilter( create_item_no, item_kind, item_sub_kind, meta_data ) )
			{
				return false;
			}

			return meta_data.item_info.filter == AvatarRecycle2Manager.ListBoxFilter.eEQUIPMENT_FILTER;
		});

		filter_infos[2] = new ScrollBarPagePanel.FilterInfo( StringTable.GetStringTable( StringTable.TableData.eGROW_MATERIAL_STORAGE ), ( object metaObject )=>{//[倉庫]
			AvatarRecycle2AvatarBar.BarMetaData meta_data = (AvatarRecycle2AvatarBar.BarMetaData)metaObject;
			if( !BaseFilter( create_item_no, item_kind, item_sub_kind, meta_data ) )
			{
				return false;
			}

			return meta_data.item_info.filter == AvatarRecycle2Manager.ListBoxFilter.eWAREHOUSE;
		});

		AvatarRecycle2AvatarBar.BarMetaData[] meta_datas = new AvatarRecycle2AvatarBar.BarMetaData[ m_manager.possessed_items.Length ];

		// One callback instance is shared by every bar built here, which works because it holds
		// only the two windows and no per-bar state.
		AvatarRecycle2MoveDataAvatarSelectToAvatarList call_back = new AvatarRecycle2MoveDataAvatarSelectToAvatarList( m_select_window, m_list_window );

		for( int i = 0; i < meta_datas.Length; ++i )
		{
			meta_datas[i] = new AvatarRecycle2AvatarBar.BarMetaData();
			meta_datas[i].item_info = m_manager.possessed_items[i];
			meta_datas[i].event_receiver_active = call_back;
		}

		// Once the list box is built, the select button state follows IsFullyInList and focus is
		// rebuilt again.
		m_select_window.InitListBox( filter_infos, meta_datas, ()=>{
			m_select_window.select_button_active_flag = m_list_window.IsFullyInList();
			SetForcus();
		});

		SetForcus();
	}

	/// <summary>
	/// Rejects an item if it is the chosen base item (matched by uid), is itself the item being
	/// created, differs in kind or sub-kind from the recipe's material, is flagged recyclable, or
	/// has an isTrade value other than 1. For example, an item of the right kind and sub-kind with
	/// isTrade 0 is hidden under every filter.
	/// </summary>
	private bool BaseFilter( int create_item_no, byte item_kind, byte item_sub_kind, AvatarRecycle2AvatarBar.BarMetaData meta_data )
	{
		if( meta_data.item_info.item_uid == m_manager.select_base_item.item_uid )
		{
			return false;
		}

		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find( meta_data.item_info.item_no );

		if( element.itemNo == create_item_no )
		{
			return false;
		}

		if( element.itemKind != item_kind )
		{
			return false;
		}

		if( element.itemsubKind != item_sub_kind )
		{
			return false;
		}

		if( element.isRecycle )
		{
			return false;
		}

		if( element.isTrade != 1 )
		{
			return false;
		}


		return true;
	}

	/// <summary>
	/// Reads the chosen materials back out of the list window in its order, one MaterialItemInfo
	/// per bar.
	/// </summary>
	public AvatarRecycle2Manager.MaterialItemInfo[] GetMaterialItems()
	{
		AvatarRecycle2AvatarBar.BarMetaData[] meta_datas = m_list_window.GetItems();

		AvatarRecycle2Manager.MaterialItemInfo[] items = new AvatarRecycle2Manager.MaterialItemInfo[ meta_datas.Length ];
		for( int i = 0; i < meta_datas.Length; ++i )
		{
			items[i] = meta_datas[i].item_info;
		}

		return items;
	}

	private void SetForcus()
	{
		List<GameObject> forcus_object_list = new List<GameObject>();

		forcus_object_list.AddRange( m_select_window.GetForcusObjectList() );
		forcus_object_list.AddRange( m_list_window.GetForcusObjectList() );

		// The previous focus handler is destroyed first so that repeated calls from Init and the
		// list box callback do not pile up handlers.
		if( m_focus != null )
		{
			Destroy( m_focus.gameObject );
		}
		
		m_focus = UIFocusableComponent.CreateAndSetFocus( forcus_object_list.ToArray(), UIFocusableComponent.OperationMode.eADD_COMPONENT, gameObject );
	}

	public override void OnBackKey()
	{
		m_manager.ChangeBaseAvatarSelect();
	}
}

/// <summary>
/// Bar callback for the select window, where clicking a bar copies its data into the material list.
/// </summary>
public class AvatarRecycle2MoveDataAvatarSelectToAvatarList : GenericCallBack<AvatarRecycle2AvatarBar.BarMetaData>
{
	private AvatarRecycle2AvatarSelectWindow m_select_window;
	private AvatarRecycle2MaterialAvatarListWindow m_list_window;

	public AvatarRecycle2MoveDataAvatarSelectToAvatarList( AvatarRecycle2AvatarSelectWindow select_window, AvatarRecycle2MaterialAvatarListWindow list_window )
	{
		m_select_window = select_window;
		m_list_window = list_window;
	}

	public void CallBackFunction( AvatarRecycle2AvatarBar.BarMetaData meta_data )
	{
		AvatarRecycle2AvatarBar.BarMetaData new_meta_data = new AvatarRecycle2AvatarBar.BarMetaData( meta_data );

		// If the list window refuses the item, the bar stays where it is and nothing else changes.
		if( !m_list_window.AddItem( new_meta_data ) )
		{
			return;
		}

		m_select_window.DestroyBar( meta_data );

		// The copy now lives in the list, so its click handler becomes the reverse move, and the
		// button then follows IsFullyInList.
		new_meta_data.event_receiver_active = new AvatarRecycle2MoveDataAvatarListToAvatarSelect( m_select_window, m_list_window );
		
		m_select_window.select_button_active_flag = m_list_window.IsFullyInList();
	}
}


/// <summary>
/// Reverse of the class above, where clicking a bar in the material list returns it to the select
/// window with the forward callback attached.
/// </summary>
public class AvatarRecycle2MoveDataAvatarListToAvatarSelect : GenericCallBack<AvatarRecycle2AvatarBar.BarMetaData>
{
	private AvatarRecycle2AvatarSelectWindow m_select_window;
	private AvatarRecycle2MaterialAvatarListWindow m_list_window;

	public AvatarRecycle2MoveDataAvatarListToAvatarSelect( AvatarRecycle2AvatarSelectWindow select_window, AvatarRecycle2MaterialAvatarListWindow list_window )
	{
		m_select_window = select_window;
		m_list_window = list_window;
	}

	public void CallBackFunction( AvatarRecycle2AvatarBar.BarMetaData meta_data )
	{
		m_list_window.DestroyItem( meta_data.bar );

		AvatarRecycle2AvatarBar.BarMetaData new_meta_data = new AvatarRecycle2AvatarBar.BarMetaData( meta_data );
		new_meta_data.event_receiver_active = new AvatarRecycle2MoveDataAvatarSelectToAvatarList( m_select_window, m_list_window );

		m_select_window.AddBar( new_meta_data );
		// Removing a material switches the select button off directly, without asking
		// IsFullyInList.
		m_select_window.select_button_active_flag = false;
	}
}
