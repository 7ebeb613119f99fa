/*
 * Shows the crafting-complete result. Awake sets the title and clears the item name, Start labels
 * the status button, and SetItem later fills the item bar and status window for one item number.
 */
using UnityEngine;

public class AvatarRecycle2RecycleResultWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_title_label;
	[SerializeField]
	private ItemBarBase m_item_bar;
	[SerializeField]
	private CopperCoinGashaStatusWindow m_status_window;

	protected override void Awake()
	{
		base.Awake();

		m_item_bar.NameLabel.text = string.Empty;
		m_title_label.text = StringTable.GetStringTable( StringTable.TableData.eGROW_CREATE_COMPLETE );
	}

	private void Start()
	{
		m_status_window.status_button_label_text = StringTable.GetStringTable( StringTable.TableData.eGET_ITEM );
	}

	public void SetItem( int item_no )
	{
		ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( item_no );

		if( item_element != null )
		{
			m_item_bar.NameLabel.text = item_element.jpName;
			m_item_bar.IconSprite.spriteName = StringTable.ConvertVariableText( StringTable.STRING_TAG + (int)StringTable.TableData.eICON_ITEM_PREFIX );
		}
		else
		{
			m_item_bar.NameLabel.text = string.Empty;
		}

		// SetItemIcon and the status window are called even when the lookup finds nothing, so they
		// receive a null element and an unmatched number.
		m_item_bar.SetItemIcon( item_element );

		m_status_window.Initialize( item_no );
	}

	public GameObject[] GetForcusObjectList()
	{
		return m_status_window.GetFocusObjects();
	}
}
