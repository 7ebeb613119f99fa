/*
 * Holds a fixed number of slots for the material avatars a recycle needs. Init rebuilds the scroll
 * list as cost_amount avatar bars followed by one guide bar, and marks every avatar bar empty.
 * AddItem fills slots in order. DestroyItem empties a bar and shifts later filled bars forward, so
 * the filled slots always stay as a prefix of m_bar_list of length m_selected_count. GetItems and
 * GetForcusObjectList read only that prefix, and IsFullyInList reports when every slot is used.
 */
using UnityEngine;

public class AvatarRecycle2MaterialAvatarListWindow : UiPanelControl
{
    [SerializeField]
    ScrollBarPanel m_scroll_bar_panel;
    [SerializeField]
    ItemBarBase m_item_bar;
    [SerializeField]
    UILabel m_message_label;
    [SerializeField]
    UILabel m_title_label;
    WindowManager m_manager;

    /// <summary>
    /// Number of material slots; m_selected_count counts how many leading slots are filled.
    /// </summary>
    int m_cost_amount;
    int m_selected_count;

    AvatarRecycle2GuideBar m_guide_bar;
    AvatarRecycle2AvatarBar[] m_bar_list;

    EmptyBarClick m_empty_bar_click;

    protected override void Awake()
    {
        base.Awake();
        m_title_label.text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_12);
        // m_cost_amount is still 0 here, so this text is only a placeholder until Init formats it
        // with the real count.
        m_message_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_1), m_cost_amount);
        // The WindowManager is expected exactly three levels up the hierarchy; it is used to show
        // the "list full" dialog.
        m_manager = transform.parent.transform.parent.transform.parent.gameObject.GetComponent<WindowManager>();
        m_scroll_bar_panel.InvertSelctionFlag = false;
        m_empty_bar_click = new EmptyBarClick();
    }

    public void Init(int item_no, int cost_amount)
    {
        var itemdata = GlobalResources.GLOBAL_RESOURCES.itemData;
        var item = itemdata.find(item_no);

        // An unknown item number leaves the header blank with the empty avatar icon and clears the
        // message.
        if (item == null)
        {
            m_item_bar.NameLabel.text = string.Empty;
            m_item_bar.IconSprite.spriteName = "navigation_avatar_icon_empty";
            m_message_label.text = string.Empty;
        }
        else
        {
            m_item_bar.NameLabel.text = item.jpName;
            m_item_bar.SetItemIcon(item);
            m_message_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_1), cost_amount);
        }

        m_scroll_bar_panel.AllBarDestroy();
        for (var count = 0; count < cost_amount; count++)
        {
            m_scroll_bar_panel.AddDefBar(string.Empty, new AvatarRecycle2AvatarBar.BarMetaData());
        }
        // The guide bar is created after the avatar bars, so it sits at the end of the list and
        // the first cost_amount bars are the slots.
        m_scroll_bar_panel.CreateAndSetBar<AvatarRecycle2GuideBar>(null, (bars) =>
        {
            m_guide_bar = bars[0];
        }, 1, "guide_bar", this);

        // The indexing below assumes the first cost_amount entries are the default avatar bars
        // added above, in order.
        var bar_list = m_scroll_bar_panel.GetAllBarArray();

        m_cost_amount = cost_amount;
        m_selected_count = 0;
        m_bar_list = new AvatarRecycle2AvatarBar[cost_amount];
        for(var count = 0; count < cost_amount; count++)
        {
            m_bar_list[count] = bar_list[count].GetComponent<AvatarRecycle2AvatarBar>();
            var meta_data = new AvatarRecycle2AvatarBar.BarMetaData();
            // Empty slots get an EmptyBarClick handler that only deselects the bar when clicked.
            meta_data.event_receiver_active = m_empty_bar_click;
            m_bar_list[count].MetaData = meta_data;
        }

        m_scroll_bar_panel.ScrollReset(false);
    }

    public bool AddItem(AvatarRecycle2AvatarBar.BarMetaData meta_data)
    {
        // Once every slot is filled the user gets an OK dialog and false, and the item is not
        // added.
        if (m_selected_count >= m_cost_amount)
        {
            m_manager.ShowOKWindow(gameObject, StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_13), StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_14), -10);
            return false;
        }

        m_guide_bar.name_label_text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_10);
        // The next free slot is always index m_selected_count because filled slots are kept packed
        // at the front.
        m_bar_list[m_selected_count].MetaData = meta_data;
        m_selected_count++;

        return true;
    }
    
    public void DestroyItem(GameObject bar)
    {
        var destro_bar = bar.GetComponent<AvatarRecycle2AvatarBar>();
        if (destro_bar == null)
        {
            return;
        }
        destro_bar.IsSelected = false;

        var new_meta_data = new AvatarRecycle2AvatarBar.BarMetaData();
        new_meta_data.event_receiver_active = m_empty_bar_click;
        destro_bar.MetaData = new_meta_data;

        // Compacts the filled prefix: each empty slot takes the next filled slot after it, and
        // that slot is emptied. With slots [A,B,C] and B removed, the slots become [A,_,C], then C
        // moves to give [A,C,_].
        for(var count = 0; count < m_selected_count; count++)
        {
            if (!m_bar_list[count].IsEmpty())
            {
                continue;
            }

            for(var move_count = count + 1; move_count < m_selected_count; move_count++)
            {
                if (m_bar_list[move_count].IsEmpty())
                {
                    continue;
                }

                m_bar_list[count].MetaData = m_bar_list[move_count].MetaData;
                var empty_meta_data = new AvatarRecycle2AvatarBar.BarMetaData();
                empty_meta_data.event_receiver_active = m_empty_bar_click;
                m_bar_list[move_count].MetaData = empty_meta_data;
                break;
            }
        }

        // Drops the count by one; when none remain the guide bar switches to its no-selection
        // text.
        m_selected_count--;
        if (m_selected_count <= 0)
        {
            m_guide_bar.name_label_text = StringTable.GetStringTable(StringTable.TableData.avatarrecycle2_11);
        }
    }

    public AvatarRecycle2AvatarBar.BarMetaData[] GetItems()
    {
        var item_meta_data = new AvatarRecycle2AvatarBar.BarMetaData[m_selected_count];
        for (var count = 0; count < m_selected_count; count++)
        {
            // Only the filled prefix is returned, cast back from the bar's stored metadata.
            item_meta_data[count] = (AvatarRecycle2AvatarBar.BarMetaData)m_bar_list[count].MetaData;
        }
        return item_meta_data;
    }

    public GameObject[] GetForcusObjectList()
    {
        // Only filled slots become focus targets; empty slots and the guide bar are left out.
        GameObject[] bar_objs = new GameObject[m_selected_count];
        for (int count = 0; count < m_selected_count; count++)
        {
            bar_objs[count] = m_bar_list[count].gameObject;
        }

        return bar_objs;
    }

    public bool IsFullyInList()
    {
        return m_selected_count >= m_cost_amount;
    }

    /// <summary>
    /// Handler given to empty slots so a click on one only clears its selection state.
    /// </summary>
    class EmptyBarClick : GenericCallBack<AvatarRecycle2AvatarBar.BarMetaData>
    {
        public void CallBackFunction(AvatarRecycle2AvatarBar.BarMetaData meta_data)
        {
            var bar = meta_data.bar.GetComponent<AvatarRecycle2AvatarBar>();
            bar.IsSelected = false;
        }
    }
}
