/*
 * A panel for choosing what a target skill item becomes. The candidate list fills the left pane,
 * and each click shows the candidate on the right and records the target and candidate pair on the
 * injected change manager. When the manager raises its change event, the callback given to
 * SetSkillTypeChangeFinished runs. A click on an object without a button command is treated as a
 * bar click, so selection through focus also registers a choice.
 */
#region using

using System;
using System.Linq;
using ReincarnationBonusSkillChange;
using UnityEngine;

#endregion

/// <summary>
/// スキル種類選択ウィンドウ
/// </summary>
public class SkillTypeSelectWindow : UiPanelControl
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

	private UIFocusableComponent m_focus;
	/// <summary>
	/// Supplied by SetSkillTypeChangeManager; ClickSkillBar and SetSkillTypeChangeFinished both use
	/// it, so it must be set before either runs.
	/// </summary>
	private ISkillTypeChangeManager m_manager;
	/// <summary>
	/// The item being replaced, paired with each clicked candidate.
	/// </summary>
	private int m_target_skill_item_id;

	public static SkillTypeSelectWindow Create()
	{
		var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ReincarnationBonusSkillChange/ui_load_skill_select_window_02");

		return windowObject.GetComponent<SkillTypeSelectWindow>();
	}

	protected BarListManager skill_list { get { return m_skill_list; } }


	protected override void Awake()
	{
		base.Awake();

		// The command component is added here so SetBackButtonCommand can find it with
		// GetComponent after Awake.
		m_back_button.AddComponent<ActionCommandComponent>();
		m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.BACK);
		m_skill_list.SetBarClickAction(ClickSkillBar);
		m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.USE_ITEM05);

		m_back_button.SetPanelControl(this);
	}


	/// <summary>
	/// スキル変更のマネージャーを設定
	/// </summary>
	/// <param name="manager"></param>
	/// <param name="target_skill_item_id"></param>
	public void SetSkillTypeChangeManager(ISkillTypeChangeManager manager, int target_skill_item_id)
	{
		m_manager = manager;
		m_target_skill_item_id = target_skill_item_id;
	}


	/// <summary>
	/// スキル情報をセット
	/// </summary>
	/// <param name="meta_datas"></param>
	public void SetSkills(SkillBar.BarMetaData[] meta_datas)
	{
		m_skill_list.meta_datas = meta_datas;
		m_skill_list.FirstBarClick();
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
	/// 使用するアイテムの名前を設定する
	/// </summary>
	/// <param name="use_item_name"></param>
	public void SetUseItemName(string use_item_name)
	{
		m_left_title_label.text = use_item_name;
	}


	/// <summary>
	/// スキル変更結果が返ってきた時の処理を登録する
	/// </summary>
	/// <param name="command"></param>
	public void SetSkillTypeChangeFinished(Action command)
	{
		// The event's two arguments are ignored, so any raise of the event runs the command.
		m_manager.skill_type_changed += (asset, result) => { command(); };
	}


	private void Start()
	{
		UpdateFocus();
	}


	private void UpdateFocus()
	{
		if (m_focus != null)
		{
			Destroy(m_focus.gameObject);
		}

		// The previous focus object is destroyed first so only one exists for this window.
		m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.HLIST, this.gameObject);
	}


	/// <summary>
	/// 操作できるオブジェクトを取得
	/// </summary>
	/// <returns></returns>
	protected virtual GameObject[] GetFocusObjects()
	{
		// Bars come first, then the back button; this screen has no change button.
		var game_objects = m_skill_list.GetFocusObjects().ToList();
		game_objects.AddRange(new GameObject[] { m_back_button.gameObject });

		return game_objects.ToArray();
	}


	/// <summary>
	/// 子オブジェクトがクリックされたら
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{

		var action = component.GetComponent<ButtonCommandComponent>();
		if (action != null)
		{
			action.Execute();
		}
		else
		{
			// An object with no command but with an enabled collider is taken as a list bar, and
			// it must carry a BarBase because ClickSkillBar reads that bar's metadata.
			var collider = component.GetComponent<Collider>();
			if (collider != null && collider.enabled == true)
			{
				ClickSkillBar(collider.GetComponent<BarBase>());
			}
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
		// The metadata must be a SkillBar.BarMetaData.
		var meta_data = (SkillBar.BarMetaData)bar.MetaData;
		m_skill_bar.MetaData = meta_data;
		// Only records the pair on the manager; the window applies no change itself.
		m_manager.RegistrationData(m_target_skill_item_id, meta_data.skill_item_id);
	}
}
