/*
 * A Unity panel lists guild styles as selectable bars and shows the chosen style's description in
 * a scrollable detail area. InitInfo builds one bar per enabled style, selects the bar matching
 * the given style number and queues a scrollbar position that Update applies on a later frame.
 * Each bar is handed this object and the SelectExec name as its callback target, and SelectExec
 * highlights one bar and refreshes the text. Closing hides the children, destroys the bars, waits
 * for the guild status panel to initialize, then hides this panel and shows that one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildStyleListDetail : UiPanelControl
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_closeButtonLabel;
	[SerializeField] private UIDraggablePanel m_styleBarPanel;
	[SerializeField] private UIGrid m_styleBarGrid;
	[SerializeField] private UIDraggablePanel m_styleDetailPanel;
	[SerializeField] private UILabel m_styleDetailLabel;
	[SerializeField] private UIScrollBar m_styleScrollBar;

	private List<GuildStyleBar> m_styleBarList;
	private GameObject m_barPrefab;
	/// <summary>
	/// Has to match the name of the private SelectExec method below, since bars get only this
	/// string as their callback.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	private GuildStyleStatusInfo[] m_styleStatusInfo;
	private bool m_scrollUpdate;
	private float m_scrollValue;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake ();
		m_styleBarList = new List<GuildStyleBar>();
		m_barPrefab = Resources.Load("UI/Prefab/Component/GuildStyleBar") as GameObject;
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_STYLELIST);
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
		AllWindowOnOff (false);
		SetFocus ();
	}

	private void Update() {
		if( m_scrollUpdate ) {
			m_scrollUpdate = false;
			m_styleScrollBar.scrollValue = m_scrollValue;
			m_styleScrollBar.ForceUpdate();
		}
	}

	public void InitInfo(
		int? _style_no,
		GuildStyleStatusInfo[] _styleStatusInfo
	) {
		m_styleStatusInfo = _styleStatusInfo;

		int _count = 0;
		int _select = 0;

		var _data = GlobalResources.GLOBAL_RESOURCES.guildStyleData;

		// _count counts only bars actually built, so _select becomes the number of bars made
		// before the matching element, which is that element's index in m_styleBarList once its
		// own bar is added.
		foreach (var _element in _data.elements) {
			if (_style_no.HasValue) {
				if (_style_no == _element.style_no) {
					_select = _count;
				}
			}
			if(GuildUtil.isEnableGuildStyle(_element, m_styleStatusInfo)){
				if (CreateBar (_element)) {
					_count++;
				}
			}
		}

		m_styleBarGrid.Reposition ();

		SelectExec (m_styleBarList [_select]);
		if (m_styleScrollBar != null) {
			// The value is stored and applied in Update rather than set here.
			m_scrollUpdate = true;
			// Maps the selected index to 0..1 across the list, for example 5 bars with _select 2
			// gives InverseLerp(0, 4, 2) = 0.5.
			m_scrollValue = Mathf.InverseLerp (0f, m_styleBarList.Count - 1, _select);

		}

		// Focus is rebuilt here because SetFocus in Awake ran before any bar existed.
		m_FocusCom.SetParts (GetFocusObjList (), true );
	}

	private bool CreateBar(GuildStyleElement _element) {
		GameObject _bar;
		if (m_barPrefab != null) {
			_bar = ChatWindowExec.CreatePreUI (m_barPrefab, m_styleBarGrid.transform);
			if (_bar != null) {
				UIDragPanelContents _content = _bar.AddComponent<UIDragPanelContents>();
				_content.draggablePanel = m_styleBarPanel;

				GuildStyleBar _bar_component = _bar.GetComponent<GuildStyleBar> ();
				_bar_component.InfoUpdate (this.gameObject,SELECT_METHOD_NAME, _element, null, null);

				m_styleBarList.Add (_bar_component);
				return true;
			}
		}
		return false;
	}

	private void DeleteBar() {
		if (m_styleBarList != null) {
			for (int i = 0; i < m_styleBarList.Count; i++) {
				// DestroyImmediate removes the bars at once, before the list is cleared.
				GameObject.DestroyImmediate (m_styleBarList [i].gameObject);
			}
			m_styleBarList.Clear ();
		}
	}

	private void SelectExec(GuildStyleBar _select_bar) {
		foreach (var bar in m_styleBarList) {
			bar.SelectExec (_select_bar == bar);
		}

		if (_select_bar.StyleElement != null) {
			m_styleDetailLabel.text = GuildUtil.CreateGuildStyleDescription (
				_select_bar.StyleElement,
				GuildUtil.GetGuildStyleStatusInfo ( m_styleStatusInfo, _select_bar.StyleElement ) 
			);
		}
		m_styleDetailPanel.ResetPosition ();
	}

	private void AllWindowOnOff(bool _b) {
		CommonUtilBase.SetActiveRecursively (this.gameObject, _b);
	}

	IEnumerator WindowClose()
	{
		// Only the children are hidden while the status is fetched: hiding this window itself would end this routine.
		CommonUtilBase.SetChildActiveRecursively (this.gameObject, false);
		DeleteBar ();

		// Waits for the status panel to finish initializing before this panel is hidden and that
		// one shown.
		yield return GuildManager.m_inst.guildMenu.guildStatus.InitInfo ();
		AllWindowOnOff (false);
		CommonUtilBase.SetActiveRecursively (GuildManager.m_inst.guildMenu.guildStatus.gameObject, true);
	}

	/// <summary>
	/// ボタンのクリック判定
	/// </summary>
	public override void OnChildClick(GameObject component) {
		StartCoroutine (OnClickTask(component));
	}

	IEnumerator OnClickTask(GameObject component) {
		string objectName = component.name;
		// Only the close button is handled; any other child click does nothing.
		if (objectName == "UIClose") {
			yield return this.WindowClose ();
		} 
	}

	public override void OnBackKey(){
		StartCoroutine( this.WindowClose() );
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.KEEP_FIRST, this.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> _retList = new List<GameObject>();
		foreach (var _bar in m_styleBarList)
		{
			_retList.Add(_bar.gameObject);
		}
		// Expects a child named ScrollBar under the bar panel.
		_retList.Add(m_styleBarPanel.transform.Find("ScrollBar").gameObject);
		_retList.Add(m_closeButtonLabel.transform.parent.gameObject);

		return _retList;
	}

}
