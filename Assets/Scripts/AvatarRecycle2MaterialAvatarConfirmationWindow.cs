/*
 * Shows what a recycle will consume and produce, and routes its button clicks to callbacks
 * registered by name. Awake fills the fixed labels from the string table and creates the callback
 * map, so registration must come after Awake. SetItems looks up the recycle entry for the base
 * item and shows the produced item's name. It writes the base and material names into the
 * description panel. GetForcusObjectList supplies the navigable objects that the owning panel
 * combines into its focus group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AvatarRecycle2MaterialAvatarConfirmationWindow : UiPanelControl
{
    [SerializeField]
    UILabel m_title_label;
    [SerializeField]
    UILabel m_product_label;
    [SerializeField]
    UILabel m_item_name_label;
    [SerializeField]
    UILabel m_material_label;
    [SerializeField]
    UILabel m_message_label;
    [SerializeField]
    UILabel m_recycle_button_label;
    [SerializeField]
    UILabel m_back_button_label;
    [SerializeField]
    ItemDescPanel m_desc_panel;

    CompactDictionary<string, Action> m_button_click_call_back;

    protected override void Awake()
    {
        base.Awake();
        m_title_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_9);
        m_product_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_6);
        m_material_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_7);
        m_message_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_8);
        m_item_name_label.text = string.Empty;
        m_recycle_button_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_109);
        m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.common_1);
        m_button_click_call_back = new CompactDictionary<string, Action>();
    }

    public override void OnChildClick(GameObject component)
    {
        // Clicks on children with no registered callback are ignored.
        if (m_button_click_call_back.ContainsKey(component.name))
        {
            m_button_click_call_back[component.name]();
        }
    }

    public void AddButtonClickCallBack(string button_name, Action call_back)
    {
        // A name already in the map keeps its first callback; later registrations for it are
        // dropped silently.
        if (m_button_click_call_back.ContainsKey(button_name))
        {
            return;
        }

        m_button_click_call_back.Add(button_name,call_back);
    }

    public void SetItems(AvatarRecycle2Manager.MaterialItemInfo base_item,AvatarRecycle2Manager.MaterialItemInfo[] material_items)
    {
        // The recycle table is searched by the base item's id, while the item names below are
        // looked up by item_no.
        var create_item = GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(base_item.id, AvatarRecycle2Data.SearchType.BASE_ITEM);

        var item_data = GlobalResources.GLOBAL_RESOURCES.itemData;
        var target_item = item_data.find(create_item.create_item);

        m_item_name_label.text = target_item.jpName;


        // The description reads as the base name followed by each material name with " +", e.g.
        // base "A" with materials "B" and "C" gives "A +B +C"; with no materials it is just "A".
        string base_item_name = string.Empty;

        var material_item = item_data.find(base_item.item_no);
        base_item_name = material_item.jpName;
        var items = material_items;
        for (var i = 0; i < items.Length; i++)
        {
            var item = items[i];
            material_item = item_data.find(item.item_no);
            base_item_name += " +" + material_item.jpName;
        }

        m_desc_panel.DescText = base_item_name;
        // Scrolls the description back to the top after the text changes.
        m_desc_panel.ScrollReset();
    }

    public GameObject[] GetForcusObjectList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        focusObjs.AddRange(m_desc_panel.GetFocusObjList());
        // Each button is taken as the parent of its label, so the labels must stay direct children
        // of the button objects.
        focusObjs.Add(m_recycle_button_label.gameObject.transform.parent.gameObject);
        focusObjs.Add(m_back_button_label.gameObject.transform.parent.gameObject);
        return focusObjs.ToArray();
    }
}
