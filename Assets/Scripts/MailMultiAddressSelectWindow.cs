/*
 * Runs a popup for choosing several friends as mail recipients. The left list shows one page of
 * friends and the right list shows those chosen. Clicking a left bar adds its record to the
 * selection and clicking a right bar removes it. Either click rebuilds both lists and the focus
 * chain. OK hands the chosen records to the callback and Cancel or the back key hands null; both
 * then destroy the window. CreateInFriends returns the window at once and fills it later from the
 * friend listing, and SetPlayerInfos depends on the selecter that Awake creates.
 */
using UnityEngine;

public class MailMultiAddressSelectWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_left_title_label;
    [SerializeField]
    private UILabel m_cancel_button_label;
    [SerializeField]
    private UILabel m_right_title_label;
    [SerializeField]
    private UILabel m_message_label;
    [SerializeField]
    private UILabel m_ok_button_label;

    [SerializeField]
    private BarPageControl m_bar_page_control;

    [SerializeField]
    private ScrollBarPanel_lambda m_left_list;
    [SerializeField]
    private ScrollBarPanel_lambda m_right_list;

	/// <summary>
	/// Sets both the bars per page and the page stride: a page's first index is (page - 1) times
	/// this value, so page 3 at 10 per page starts at 20.
	/// </summary>
	[SerializeField]
	private int						m_max_bar_amount	= 10;

    /// <summary>
    /// Holds the full friend array as list_datas and the chosen subset as select_datas; both lists
    /// draw from it.
    /// </summary>
    private ListSelecter<MailMultiAddressSelectBar.BarMetaData>	m_list_selecter;

    public static readonly string   kRecourcePath = "MailMultiAddressSelectWindow";

    private UIFocusableComponent m_focus;

    /// <summary>
    /// Receives the chosen records on OK, or null on Cancel or back. If it is unset, the window
    /// closes without reporting.
    /// </summary>
    private System.Action<MailMultiAddressSelectBar.BarMetaData[]>	m_call_back;

    /// <summary>
    /// Builds the window and sets its callback before requesting friends, so the window already
    /// exists when the listing returns. The list stays empty until that response arrives.
    /// </summary>
    public static MailMultiAddressSelectWindow CreateInFriends(System.Action<MailMultiAddressSelectBar.BarMetaData[]> dst)
    {
        var window                          = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, kRecourcePath).GetComponent<MailMultiAddressSelectWindow>();
        window.call_back                    = dst;

        CommonApi.ListingFriend((FriendInfo[] infos) =>
            {
                var player_infos            = new MailMultiAddressSelectBar.BarMetaData[infos.Length];
                // Iterates downward but writes each slot at the same index it reads, so the output
                // order matches infos.
                for(var i = player_infos.Length - 1; i >= 0; --i)
                {
                    player_infos[i]         = new MailMultiAddressSelectBar.BarMetaData()
                        {
                            id              = infos[i].inCharaNo,
                            name            = infos[i].inCharaName,
                            level           = infos[i].inLevel,
							job_name		= GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(infos[i].inJobNo),
                        };
                }
                window.SetPlayerInfos(player_infos);

                CommonUtilBase.DeleteConnectDialog();
            }, true);

        return window;
    }

    public System.Action<MailMultiAddressSelectBar.BarMetaData[]> call_back
    {
        set
        {
            m_call_back                     = value;
        }
    }

    public string left_title_label_text
    {
        set
        {
            m_left_title_label.text			= value;
        }
    }
    public string right_title_label_text
    {
        set
        {
            m_right_title_label.text		= value;
        }
    }
    public string message_label_text
    {
        set
        {
            m_message_label.text			= value;
        }
    }

	public int max_select_amount
	{
		set
		{
			// Only the selecter's cap changes here; the message text set in Awake keeps the
			// earlier value.
			m_list_selecter.max_select_amount = value;
		}
	}

    protected override void Awake()
    {
        base.Awake();

        m_list_selecter                     = new ListSelecter<MailMultiAddressSelectBar.BarMetaData>();
        // This value is the selection cap only; the page stride is m_max_bar_amount, the same
        // count of bars each page shows.
        m_list_selecter.max_select_amount   = 10;

        m_left_title_label.text				= StringTable.GetStringTable((StringTable.TableData)2503);
        m_right_title_label.text			= StringTable.GetStringTable((StringTable.TableData)2504);
        m_message_label.text				= string.Format(StringTable.GetStringTable((StringTable.TableData)2505), m_list_selecter.max_select_amount);
        m_cancel_button_label.text			= StringTable.GetStringTable((StringTable.TableData)2);
        m_ok_button_label.text				= StringTable.GetStringTable((StringTable.TableData)10);
        // Each label's parent is its button object, and the same parent objects go into the focus
        // chain. OnChildClick tells the two apart by GameObject name.
        m_cancel_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        // This callback gets a 1-based page number, so it subtracts one; the click handlers below
        // use the 0-based NowPageAsIdx instead.
        m_bar_page_control.UpdateFunc       = (int page) => 
        {
            CreateFriendListBar((page - 1) * m_max_bar_amount);
        };

        m_left_list.BarClickFunc            = (GameObject bar) => 
        {
            m_list_selecter.AddSelect((MailMultiAddressSelectBar.BarMetaData)bar.GetComponent<BarBase>().MetaData);

            // Redraws the page currently shown rather than jumping back to the first, e.g. page
            // index 1 with 10 per page redraws from 10.
            CreateFriendListBar(m_bar_page_control.NowPageAsIdx * m_max_bar_amount);
            CreateSelectListBar();

            // The rebuild replaces the bar objects, so the focus chain has to be rebuilt after it.
            UpdateFocus();
        };
		m_right_list.BarClickFunc			= (GameObject bar) => 
		{
			m_list_selecter.RemoveSelect((MailMultiAddressSelectBar.BarMetaData)bar.GetComponent<BarBase>().MetaData);

            CreateFriendListBar(m_bar_page_control.NowPageAsIdx * m_max_bar_amount);
            CreateSelectListBar();
			
            UpdateFocus();
		};
    }

    public void SetPlayerInfos(MailMultiAddressSelectBar.BarMetaData[] player_infos)
    {
        // Page count is a ceiling division by m_max_bar_amount, the same value the page callbacks
        // use as stride; e.g. 23 friends with 10 per page gives 2 + 1 = 3 pages.
        m_bar_page_control.MaxPage      = (player_infos.Length / m_max_bar_amount) + (player_infos.Length % m_max_bar_amount == 0 ? 0 : 1);
        // An empty friend array gives 0 pages, which is raised to 1. CreateFriendListBar(0) then
        // gets size 0 and clears the left list.
        if (m_bar_page_control.MaxPage <= 0)
            m_bar_page_control.MaxPage  = 1;
        m_bar_page_control.NowPage      = 1;

        // Resets the selecter before the new array is attached.
        m_list_selecter.ClearAll();
        m_list_selecter.list_datas      = player_infos;

        CreateFriendListBar(0);

		UpdateFocus();
    }


    private void CreateFriendListBar(int start_index)
    {
        // Shows at most one page of the remaining records. With 23 records, a start of 20 shows 3
        // bars, and a start of 30 gives -7 and clears the list.
        var size                        = m_list_selecter.list_datas.Length - start_index;
        if(size > m_max_bar_amount)
            size                        = m_max_bar_amount;
        if(size <= 0)
        {
            m_left_list.AllBarDestroy();
            return;
        }

        m_left_list.CreateAndSetBar<MailMultiAddressSelectBar>((MailMultiAddressSelectBar bar, int bar_index) =>
            {
                // bar_index counts from the page start, so start_index is added to reach the
                // record in list_datas.
                bar.MetaData                = m_list_selecter.list_datas[start_index + bar_index];

            }, (System.Collections.Generic.List<MailMultiAddressSelectBar> list) =>
            {

            }, size, MailMultiAddressSelectBar.kResourcePath);

        m_left_list.ScrollReset();
    }
    private void CreateSelectListBar()
    {
        // The right list is cleared and rebuilt in full from select_datas on every change. With no
        // selection, size is 0.
        m_right_list.AllBarDestroy();
        var size                        = m_list_selecter.select_datas.Length;

        m_right_list.CreateAndSetBar<MailMultiAddressSelectBar>((MailMultiAddressSelectBar bar, int bar_index)=>
            {
                bar.MetaData                = m_list_selecter.select_datas[bar_index];

            },(System.Collections.Generic.List<MailMultiAddressSelectBar> list) =>
            {

            }, size, MailMultiAddressSelectBar.kResourcePath);

        m_right_list.ScrollReset();
    }

    public override void OnChildClick(GameObject component)
    {
        var name                    = component.name;
        if (name != null)
        {
            // Only these two object names are handled; clicks from any other child do nothing.
            if (name == "CancelButton")
            {
                OnBackKey();
            }
            else if (name == "ButtonOK")
            {
                if (m_call_back != null)
                    m_call_back(m_list_selecter.select_datas);

                Destroy(this.gameObject);
            }
        }
    }

    public override void OnBackKey()
    {
        if (m_call_back != null)
            m_call_back(null);

        Destroy(this.gameObject);
    }

    private void UpdateFocus()
    {
        // Focus order runs through the left bars, the page controls, Cancel, the right bars and
        // then OK.
        var focus_list              = new System.Collections.Generic.List<GameObject>();

        focus_list.AddRange(m_left_list.BarList.ToArray());
        focus_list.AddRange(m_bar_page_control.GetFocusObjList().ToArray());
        focus_list.Add(m_cancel_button_label.transform.parent.gameObject);
        focus_list.AddRange(m_right_list.BarList.ToArray());
        focus_list.Add(m_ok_button_label.transform.parent.gameObject);

        if(m_focus != null)
            Destroy(m_focus.gameObject);

        m_focus                     = UIFocusableComponent.CreateAndSetFocus(focus_list.ToArray(), UIFocusableComponent.OperationMode.BAR, this.gameObject);
    }
}
