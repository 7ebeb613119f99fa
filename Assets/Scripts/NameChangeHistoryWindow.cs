/*
 * Panel that lists name change history entries as scrollable bars. Create builds it from a prefab,
 * and it fills in over several frames. Closing only deactivates the panel, so a caller can wait on
 * activeSelf and then destroy it.
 */
using System.Collections;
using UnityEngine;

public class NameChangeHistoryWindow : UiPanelControl
{
	[SerializeField] private UILabel				_titleLabel;
	[SerializeField] private UILabel				_baseNameLabel;
	[SerializeField] private UILabel				_backButtonLabel;
	[SerializeField] private ScrollBarPanel_lambda 	_scrollBarPanel;
	[SerializeField] private GameObject				_barPrefab;
	[SerializeField] private GameObject				_backButton;

	protected virtual UILabel				titleLabel				{ get { return _titleLabel; } }
	protected virtual UILabel				baseNameLabel			{ get { return _baseNameLabel; } }
	protected virtual UILabel				backButtonLabel			{ get { return _backButtonLabel; } }
	protected virtual ScrollBarPanel_lambda	scrollBarPanel			{ get { return _scrollBarPanel; } }
	protected virtual GameObject			barPrefab				{ get { return _barPrefab; } }
	protected virtual GameObject			backButton				{ get { return _backButton; } }

	/// <summary>
	/// Initialize starts a coroutine, so the returned window may still be adding bars when Create
	/// returns.
	/// </summary>
	public static NameChangeHistoryWindow Create(ChangeNameGetHistoryResponse response)
	{
		GameObject origin_object = UIUtil.CreateUi("Prefabs/UI/NameChange/NameChangeHistoryWindow");
		NameChangeHistoryWindow window = origin_object.GetComponent<NameChangeHistoryWindow>();
		window.Initialize(response);
		return window;
	}

	protected virtual Coroutine Initialize(ChangeNameGetHistoryResponse response)
	{
		return StartCoroutine(InitializeInternal(response));
	}

	protected virtual IEnumerator InitializeInternal(ChangeNameGetHistoryResponse response)
	{
		// With no entries the labels and the list stay unset.
		if(response.count <= 0)
		{
			yield break;
		}

		titleLabel.text = StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_title);
		backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_back);

		ChangeNameGetHistoryResponse.NameHistory[] name_history_list = response.name_histroy;
		// Sorts the response's array in place, ascending by timestamp. For example, timestamps 200
		// and 100 become 100, 200, so the base name line shows the old name from the 100 entry.
		System.Array.Sort(name_history_list,( ChangeNameGetHistoryResponse.NameHistory item1, ChangeNameGetHistoryResponse.NameHistory item2) => (int)(item1.timestamp - item2.timestamp));
		baseNameLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_base_name),name_history_list[0].old_name);

		// Format string applied to each entry's new_name for that bar's name label.
		string date_text = StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_new_name);

		for(int name_history_index = 0; name_history_index < name_history_list.Length; ++name_history_index) 
		{
			ChangeNameGetHistoryResponse.NameHistory name_history = name_history_list[name_history_index];

			NameChangeHistoryBar bar = CommonApiBase.CreatePreUI( barPrefab, scrollBarPanel.BarRoot.transform ).GetComponent<NameChangeHistoryBar>();
			bar.dateSeconds = name_history.timestamp;
			bar.nameText = string.Format(date_text, name_history.new_name);
			// Ties each bar to the scroll panel's draggable panel so that dragging on a bar
			// scrolls the list.
			UIDragPanelContents contents = bar.gameObject.AddComponent<UIDragPanelContents>();
			contents.draggablePanel = scrollBarPanel.draggablePanel;
			this.scrollBarPanel.AddBar(bar.gameObject);

			// One bar is created per frame, which spreads the creation cost over frames.
			yield return null;
		}

		// 要素を再配置
		scrollBarPanel.BarRoot.Reposition();

	}

	protected override void Awake()
	{
		base.AddRedirectComponentToAllChild(this.gameObject);

		// Each inputEvent is routed to BackEvent.
		inputEvent += ( ) =>
		{
			this.BackEvent();
		};
	}

	/// <summary>
	/// The back key acts like pressing the back button.
	/// </summary>
	public override void OnBackKey()
	{
		OnChildClick(backButton);
	}

	/// <summary>
	/// Any child click deactivates the panel, not only a click on the back button.
	/// NameChangeHistory waits for this and then destroys the object.
	/// </summary>
	public override void OnChildClick(GameObject target)
	{
		this.gameObject.SetActive(false);
	}
}
