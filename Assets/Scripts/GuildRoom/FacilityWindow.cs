/*
 * Shows a facility rental list panel with a GP total, a button that switches to the housing list,
 * a close button and an optional help-book button. Awake attaches the window-switch component to
 * the housing button, and SetWindowFactory later fills in its factory, so it depends on Awake
 * having run first. Start sets the label texts and the button and bar click handlers. CreateBar
 * fills the scroll panel, and both Start and CreateBar rebuild the focus list. SetHelpBookElement
 * must run before a help-book click, or the click does nothing.
 */
namespace GuildRoom
{
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class FacilityWindow : UiPanelControl {
	public static readonly string kResourcePath = Module.gwl<string>(1970127420u);
	
	[SerializeField]
	private UILabel m_left_title_label;
	[SerializeField]
	private UILabel m_facility_button_label;
	[SerializeField]
	private UILabel m_housing_button_label;
	[SerializeField]
	private UILabel m_close_button_label;
	[SerializeField]
	private UILabel m_right_title_label;
	[SerializeField]
	private UILabel m_gp_label;
	[SerializeField]
	private UILabel m_gp_value_label;
	[SerializeField]
	private ScrollBarPanel_lambda m_scroll_bar_panel;
	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement m_helpBookElement;

	private UIFocusableComponent m_focus;

	protected override void Awake()
	{
		base.Awake();
		// The switch component is attached to the button's parent object, the same object
		// SetWindowFactory looks it up on.
		m_housing_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)UiWindowNameEnum.WINDOW_NAME_HOUSING_LIST);
	}
	public void SetWindowFactory(IWindowFactory factory)
	{
		m_housing_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
	}

	public void SetHelpBookElement()
	{
		// If no invite entry is found, the help-book button keeps whatever active state it already
		// has.
		var contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WINDOW_NAME_FACILITY);
		if( contentInviteElement == null ) return;

		if( !contentInviteElement.Value.isEnable )
		{
			m_helpBookButton.SetActive(false);
			return;
		}

		// This can stay null. OnClickHelpBook then returns without hiding the window.
		m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find( contentInviteElement.Value.help_book_id );

        if (m_helpBookElement == null) return;
	}

	// 初期化
	private void Start() {
		
		// Closing destroys the parent object, so the whole hierarchy that holds this panel is
		// removed, not just the panel.
		m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = this.transform.parent.gameObject;
		m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_TOP_LEFT_LABEL);
		m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_facility_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_housing_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_FACILITY_LABEL);
		m_facility_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_FACILITY_LABEL);
		m_housing_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_FACILITY_HOUSING_LABEL);
		m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_CLOSE_BUTTON_LABEL);
		m_gp_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_GP_TITLE_LABEL);
		// Clicking a bar runs that bar's ButtonCommandComponent. Bars without one ignore the
		// click.
		m_scroll_bar_panel.BarClickFunc = (GameObject bar) => {
			ButtonCommandComponent button_command_component = bar.GetComponent<ButtonCommandComponent>();
			if(button_command_component != null)
			{
				button_command_component.Execute();
			}
		};
		
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
		m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;
		
		// Only the three fixed buttons and any bars already present are focusable at this point.
		// CreateBar rebuilds the list once bars exist.
		UpdateFocusObjects();
	}

	public void CreateBar(FacilityRentalInfo[] rental_infos, ISelectFacilityManager select_facility_manager, IRentalManager rental_manager, IWindowFactory factory)
	{
		// The panel is asked for rental_infos.Length bars, so bar index i shows rental_infos[i].
		// Each bar gets its own command holding this window, the factory and both managers. The
		// list callback that follows does nothing.
		m_scroll_bar_panel.CreateAndSetBar<FacilityRentalFrameBar>((FacilityRentalFrameBar bar, int index) => {
			var meta_data = new FacilityRentalFrameBar.BarMetaData(){
				rental_info = rental_infos[index],
			};
			bar.MetaData = meta_data;
			bar.gameObject.AddComponent<FacilityRentalFrameBarCommand>().Set(this.gameObject, factory, select_facility_manager, rental_manager);
		}, (List<FacilityRentalFrameBar> list) => {
		}, rental_infos.Length, FacilityRentalFrameBar.kResourcePath);

		UpdateFocusObjects();
	}

	public void SetGP(long gp)
	{
		// The GP value is inserted into a format string looked up in the string table.
		m_gp_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_TABLE_GP_VALUE_LABEL), gp);
	}

	private void UpdateFocusObjects()
	{
		List<GameObject> focus_objects = new List<GameObject>(new GameObject[]{
			m_facility_button_label.transform.parent.gameObject,
			m_housing_button_label.transform.parent.gameObject,
			m_close_button_label.transform.parent.gameObject
		});
		// Focus order is the facility, housing and close buttons, then the bars in list order. The
		// help-book button is not part of this list.
		focus_objects.AddRange(m_scroll_bar_panel.BarList.ToArray());
		// The old focus object is destroyed at once rather than at the end of the frame, so it is
		// gone before its replacement is created.
		if(m_focus != null) GameObject.DestroyImmediate(m_focus.gameObject);
		m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.RECEIVER_OPERATOR, this.gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		ButtonCommandComponent button_command_component = component.GetComponent<ButtonCommandComponent>();
		if(button_command_component != null)
		{
			button_command_component.Execute();
		}
	}

	public override void OnBackKey()
	{
		// The back key acts like the close button by running the ButtonCommandComponent found on
		// the close button's object.
		m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
	}

    private void OnClickHelpBook()
    {
        if (m_helpBookElement == null)
        {
            return;
        }

        // The window stays hidden while the help content is open. The callback reactivates it
        // whatever result it receives.
        this.gameObject.SetActive(false);

        HelpContentExec.Create(
            (res) =>
            {
                this.gameObject.SetActive(true);
            }, m_helpBookElement
        );
    }
}

}
