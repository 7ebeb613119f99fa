/*
 * A list-box bar that shows one material item's name and icon and reports changes in its
 * selection. Assigning MetaData binds a BarMetaData to this bar's GameObject and looks the item up
 * in the global item table. IsSelected recolours the bar at once, while Update compares the
 * selected flag with last frame's value and fires the active or inactive callback once per change.
 */
using UnityEngine;

public class AvatarRecycle2AvatarBar : BarBase
{
	/// <summary>
	/// Per-bar record pairing item info with the GameObject that displays it and the callbacks
	/// fired when the bar becomes selected or deselected.
	/// </summary>
	public	class BarMetaData
	{
		public	AvatarRecycle2Manager.MaterialItemInfo	item_info;
		public	GameObject								bar;
		public	GenericCallBack< BarMetaData >			event_receiver_active;
		public	GenericCallBack< BarMetaData >			event_receiver_inactive;

		public BarMetaData()
		{
			// The default item number is 0, which IsEmpty treats as an empty slot.
			item_info				= new AvatarRecycle2Manager.MaterialItemInfo( 0, 0, 0, AvatarRecycle2Manager.ListBoxFilter.eALL_ONLY );
			bar						= null;
			event_receiver_active	= null;
			event_receiver_inactive	= null;
		}

		public BarMetaData( BarMetaData	other_data )
		{
			this.item_info	= other_data.item_info;
			this.bar		= other_data.bar;
			this.event_receiver_active	= other_data.event_receiver_active;
		}

		public BarMetaData( AvatarRecycle2Manager.MaterialItemInfo item_info, GenericCallBack< BarMetaData > event_receiver_active )
		{
			this.item_info	= item_info;
			this.bar		= null;
			this.event_receiver_active	= event_receiver_active;
		}

		public BarMetaData( AvatarRecycle2Manager.MaterialItemInfo item_info, GenericCallBack< BarMetaData > event_receiver_active, GenericCallBack< BarMetaData > event_receiver_inactive )
		{
			this.item_info				= item_info;
			this.bar					= null;
			this.event_receiver_active	= event_receiver_active;
			this.event_receiver_inactive= event_receiver_inactive; 
		}
	}

	private	BarMetaData				m_meta_data;
	[SerializeField]
	private	ItemBarBase				m_item_bar;
	private	bool					m_is_selected;
	private	bool					m_old_selected;

    private void Awake()
    {
		m_item_bar.NameLabel.text = string.Empty;
	}

    public void Update()
    {
		// This is edge detection: a callback fires only on a frame where the flag differs from the
		// previous frame. Toggling IsSelected several times within one frame therefore fires at
		// most one callback, for the final value.
		if( m_is_selected != m_old_selected )
		{
			if( m_meta_data != null )
			{
				if( m_is_selected == true )
				{
					if( m_meta_data.event_receiver_active != null )
					{
						m_meta_data.event_receiver_active.CallBackFunction( m_meta_data );
					}
				}
				else
				{
					if( m_meta_data.event_receiver_inactive != null )
					{
						m_meta_data.event_receiver_inactive.CallBackFunction( m_meta_data );
					}
				}
			}
		}

		// This is updated even when metadata is null, so a change made before metadata arrives is
		// consumed without firing a callback.
		m_old_selected = m_is_selected;
	}

    public override object MetaData
	{
		get { return m_meta_data; }
		set 
		{ 
			// The cast throws if a non-BarMetaData object is assigned. Null clears the metadata
			// but leaves the previous label and icon unchanged.
			m_meta_data = ( BarMetaData )value;

			if( m_meta_data != null )
			{
				// This back-reference lets callback receivers reach the bar's GameObject through
				// the metadata.
				m_meta_data.bar	= this.gameObject;

				ItemElement	m_element	= GlobalResources.GLOBAL_RESOURCES.itemData.find( m_meta_data.item_info.item_no );

				if( m_element != null )
				{
					m_item_bar.NameLabel.text = m_element.jpName;

					m_item_bar.SetItemIcon( m_element );
				}
				else
				{
					// An item number missing from the item table, such as the default 0, shows a
					// blank name and the non-avatar icon.
					m_item_bar.NameLabel.text = string.Empty;

					m_item_bar.SetNonAvatarIcon();
				}
			}
		}
	}

	public ItemElement ItemElement
	{
		get 
		{
			if( m_meta_data == null )
			{
				return null;
			}

			// The item is looked up on every access, not cached.
			ItemElement	m_element	= GlobalResources.GLOBAL_RESOURCES.itemData.find( m_meta_data.item_info.item_no );

			return m_element;
		}
	}

	public override bool IsSelected
	{
		get 
		{
			return m_is_selected;	
		}
		set
		{
			// Only the colour changes here; the callbacks wait for the next Update.
			m_is_selected = value;

			if( value == true )
			{
				m_item_bar.ChangeSelectColor();
			}
			else
			{
				m_item_bar.ChangeNormalColor();
			}
		}
	}

	public bool IsEmpty()
	{
		//メタデータがnullもしくはアイテムNoが0の場合は空
		if( m_meta_data == null || m_meta_data.item_info.item_no == 0 )
		{
			return true;
		}

		//それ以外は満杯
		return false;
	}
}
