/*
 * Builds a scrollable list of inventory bags to choose an enhancement item from. Create
 * instantiates the panel and keeps it in a static field, and Awake sets fixed label texts.
 * CreateBarList clears the old bars and the table, then makes one bar per bag through CreateBar.
 * Each bar's object name becomes the key that maps back to its bag.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EquipArousalItemSelectMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_LeftTitleLabel;

    [SerializeField]
    private UILabel m_RightTitleLabel;

    [SerializeField]
    private UILabel m_OKButtonLabel;

    [SerializeField]
    private UILabel m_BackButtonLabel;

    [SerializeField]
    private UILabel m_InfoLabel;

    [SerializeField]
    private ItemDescPanel m_ItemDescPanel;

    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;

    [SerializeField]
    private ItemBarBase m_SelectItemBar;

    /// <summary>
    /// Keyed by the suffixed bar object name, so a bar can be traced back to the bag it shows.
    /// </summary>
    private CompactDictionary<string, InventoryListResponsePacket.Bag> m_ItemBarTable = new CompactDictionary<string, InventoryListResponsePacket.Bag>();

    public Action<InventoryListResponsePacket.Bag> m_ItemFilter;

    public Action<InventoryListResponsePacket.Bag?> m_Result;

    private static EquipArousalItemSelectMenu m_Instance;

    public static EquipArousalItemSelectMenu Create()
    {
        // Each call overwrites the static reference, so it points only at the most recently
        // created menu.
        m_Instance = CommonApiBase.CreateUi("MenuUiRoot", "EquipArousalItemSelectMenu").GetComponent<EquipArousalItemSelectMenu>();
        return m_Instance;
    }

    protected override void Awake()
    {
        base.Awake();
        m_LeftTitleLabel.text = "Select an Enhancement Machine";
        m_RightTitleLabel.text = "Machine Details";
        m_OKButtonLabel.text = "Enhance";
        m_BackButtonLabel.text = "Back";
        m_InfoLabel.text = "Information";
    }

    public void CreateBarList(InventoryListResponsePacket.Bag[] items)
    {
        // Bars and table are cleared together so no stale names or bags linger; an empty array
        // leaves an empty list.
        m_ScrollBarPanel.AllBarDestroy();
        m_ItemBarTable.Clear();

				for (int i = 0; i < items.Length; i++)
        {
            InventoryListResponsePacket.Bag item = items[i];
						CreateBar(item);
				}
				m_ScrollBarPanel.ScrollReset(false);
    }

    private GameObject CreateBar(InventoryListResponsePacket.Bag item)
    {
        GameObject barObject = CommonApiBase.CreateUi("MenuUiRoot", "EquipArousalItemBar");
        ItemBarBase itemBar = barObject.GetComponent<ItemBarBase>();
        m_ScrollBarPanel.AddBar(barObject, this);
        itemBar.SetItemInfoByItemNo(item, true);
        // The suffix is the table count before adding (the third bar gets "_2"), so keys stay
        // unique within one list.
        barObject.name = string.Concat(barObject.name, "_", m_ItemBarTable.Count);
        m_ItemBarTable.Add(barObject.name, item);
        return barObject;
    }

}
