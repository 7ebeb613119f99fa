/*
 * A two-pane panel for picking a skill item. SetSkills fills the left list of SkillBar entries.
 * Clicking a bar shows that item and its description on the right, enables the change button and
 * exposes the chosen id to the caller. Button actions are injected from outside through
 * ActionCommandComponent and run when OnChildClick receives the button, and focus navigation is
 * rebuilt whenever the list changes.
 */
#region using

using System.Collections.Generic;
using ReincarnationBonusSkillChange;
using UnityEngine;

#endregion

/// <summary>
/// スキル選択ウィンドウ
/// </summary>
public class SkillSelectWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_left_title_label;
	[SerializeField]
	private BarListManager m_skill_list;
	[SerializeField]
	private UITextButton m_back_button;

	[SerializeField]
	private UILabel m_right_title_label;
	[SerializeField]
	private SkillBar m_skill_bar;
	[SerializeField]
	private UILabel m_description_label;
	[SerializeField]
	private UIDraggablePanel m_description_panel;
	[SerializeField]
	private BoxCollider m_description_collider;
	[SerializeField]
	private UITextButton m_change_button;

	private UIFocusableComponent m_focus;

	/// <summary>
	/// Item id of the last clicked bar; 0 means nothing has been clicked since the last SetSkills.
	/// </summary>
	private int m_select_skill_item_id;


	public static SkillSelectWindow Create()
	{
		var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ReincarnationBonusSkillChange/ui_load_skill_select_window_01");

		return windowObject.GetComponent<SkillSelectWindow>();
	}


	protected string change_button_label_text { set { m_change_button.label_text = value; } }
	protected bool change_button_enabled { set { m_change_button.is_enabled = value; } }

	protected BarListManager skill_list { get { return m_skill_list; } }

	public int select_skill_item_id { get { return m_select_skill_item_id; } }


	protected override void Awake()
	{
		base.Awake();

		// The command components are added here so the command setters can find them later with
		// GetComponent, which means those setters must run after Awake.
		m_back_button.AddComponent<ActionCommandComponent>();
		m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.BACK);

		m_change_button.AddComponent<ActionCommandComponent>();
		// Stays disabled until a bar is clicked, so the change command does not start without a
		// selection.
		m_change_button.is_enabled = false;
		m_change_button.label_text = StringTable.GetStringTable(StringTable.TableData.USE_ITEM04);

		m_skill_list.SetBarClickAction(ClickSkillBar);
		m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.USE_ITEM03);

		m_back_button.SetPanelControl(this);
		m_change_button.SetPanelControl(this);
	}


	/// <summary>
	/// 画面名設定
	/// </summary>
	/// <param name="text"></param>
	public void SetTitleText(string text)
	{
		m_left_title_label.text = text;
	}


	/// <summary>
	/// スキル情報をセット
	/// </summary>
	/// <param name="meta_datas"></param>
	public void SetSkills(SkillBar.BarMetaData[] meta_datas)
	{
		// Cleared before the list is replaced so an id from an earlier list does not carry over;
		// only ClickSkillBar sets it again.
		m_select_skill_item_id = 0;
		m_skill_list.meta_datas = meta_datas;
		m_skill_list.FirstBarClick();
		// The bars have changed, so the focus targets are rebuilt.
		UpdateFocus();
	}


	/// <summary>
	/// 戻るボタンのコマンドを設定
	/// </summary>
	/// <param name="command"></param>
	public void SetBackButtonCommand(System.Action command)
	{
		m_back_button.GetComponent<ActionCommandComponent>().action = command;
	}


	/// <summary>
	/// 変更ボタンのコマンドを設定
	/// </summary>
	/// <param name="command"></param>
	public void SetChangeButtonCommand(System.Action command)
	{
		m_change_button.GetComponent<ActionCommandComponent>().action = command;
	}


	private void Start()
	{
		UpdateFocus();
	}


	private void UpdateFocus()
	{
		if (m_focus != null)
		{
			// The previous focus object is destroyed first, so the window holds at most one.
			Destroy(m_focus.gameObject);
		}

		m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.HLIST, this.gameObject);
	}


	/// <summary>
	/// 操作できるオブジェクトを取得
	/// </summary>
	/// <returns></returns>
	protected virtual GameObject[] GetFocusObjects()
	{
		// Focus order is list bars, back button, description area, change button.
		var game_objects = new List<GameObject>(m_skill_list.GetFocusObjects());
		game_objects.AddRange(new GameObject[] { m_back_button.gameObject, m_description_collider.gameObject, m_change_button.gameObject });

		return game_objects.ToArray();
	}


	/// <summary>
	/// 子オブジェクトがクリックされたら
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{

		// Only objects carrying a ButtonCommandComponent do anything here; bar clicks reach
		// ClickSkillBar through the list click action set in Awake.
		var action = component.GetComponent<ButtonCommandComponent>();
		if (action != null)
		{
			action.Execute();
		}
	}


	/// <summary>
	/// 戻るキー操作
	/// </summary>
	public override void OnBackKey()
	{
		// Routed through the back button so the key runs the same injected command.
		OnChildClick(m_back_button.gameObject);
	}


	/// <summary>
	/// ウィンドウを表示する
	/// </summary>
	public void Show()
	{
		this.gameObject.SetActive(true);
	}


	/// <summary>
	/// ウィンドウを表示非表示に設定
	/// </summary>
	public void Hide()
	{
		// Keeps the object and its selection alive, unlike Delete, which destroys it.
		this.gameObject.SetActive(false);
	}


	/// <summary>
	/// ウィンドウを削除
	/// </summary>
	public void Delete()
	{
		Destroy(this.gameObject);
	}


	/// <summary>
	/// スキルバーをクリックしたら
	/// </summary>
	/// <param name="bar"></param>
	protected virtual void ClickSkillBar(BarBase bar)
	{
		// The metadata must be a SkillBar.BarMetaData, and the same object is passed to the
		// right-pane bar.
		var meta_data = (SkillBar.BarMetaData)bar.MetaData;
		m_skill_bar.MetaData = meta_data;
		var skill_item_data = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(meta_data.skill_item_id);

		var skill_description = new SkillDescription(skill_item_data);
		m_description_label.text = skill_description.GetDescriptionText();
		// Sets the label at half the collider height minus 10; for example, a collider 200 high
		// puts it at y = 90.
		m_description_label.transform.SetLocalPosY(m_description_collider.size.y / 2 - 10);

		// Scrolls the description back to its start for the new text.
		m_description_panel.ResetPosition();
		m_select_skill_item_id = meta_data.skill_item_id;
		m_change_button.is_enabled = true;
	}
}
