/*
 * A guild style menu panel fetches the guild's info and style list from the server, then builds
 * one selectable bar per enabled style in a draggable grid. Choosing a bar marks it selected and
 * pushes it to the companion detail panel, which shares this panel's lifetime and focus list.
 * Start runs InitInfo, which first hides both panels behind a connect dialog and re-enables them
 * once both requests finish. Closing reopens the guild NPC menu and destroys both panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildStyleMenuExec : UiPanelControl
{
	/// <summary>
	/// Overwritten by each Awake, so it refers to the most recently created menu.
	/// </summary>
	private static GuildStyleMenuExec s_instance = null;

	public static GuildStyleMenuExec instance
	{
		get
		{
			return s_instance;
		}
	}

	/// <summary>
	/// Counts the style usage entries from the last style list response, or 0 before any arrives.
	/// </summary>
	public int StyleUseCnt { get { return m_styleEnableInfo == null ? 0 : m_styleEnableInfo.Length; } }
	public int GuildLevel{ get { return m_guildInfo.lv; } }

	/// <summary>
	/// Names the private SelectExec method; it is passed to each bar as text in CreateBar.
	/// </summary>
	private const	string	SELECT_METHOD_NAME		= "SelectExec";

	[SerializeField]
	private	UILabel				m_titleLabel				= null;				// タイトルラベル
	[SerializeField]
	private	UILabel				m_closeBtnLabel				= null;				// 閉じるボタンのラベル
	[SerializeField]
	private	UIDraggablePanel	m_styleBarPanel				= null;				// スタイルリストのパネル
	[SerializeField]
	private	UIGrid				m_styleBarGrid				= null;				// スタイルリストのグリッド
	[SerializeField]
	private	UILabel				m_pointLabel				= null;				// 必要貢献ポイントのラベル
	List<GuildStyleBar> m_styleBarList						= null;				// スタイルリスト
	GameObject	m_barPrefab									= null;				// バープレハブ
	GuildInfo m_guildInfo									= default(GuildInfo);				// ギルド情報
	GuildStyleEnableInfo[] m_styleEnableInfo				= null;				// スタイル利用カウント情報
	GuildStyleStatusInfo[] m_styleStatusInfo				= null;				// スタイル開放状態情報
	
	/// <summary>
	/// While true, the back key is ignored; WindowOFF sets it and InitInfo clears it.
	/// </summary>
	private	bool				m_backEventSkip	= false;

	private	UIFocusableComponent	m_FocusCom			= null;

	protected override void Awake()
	{
		base.Awake();

		s_instance = this;

		m_barPrefab		= (GameObject)Resources.Load ("Prefabs/UI/GuildStyleBar");
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildStyle01);
		m_closeBtnLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildStyle29);
		m_styleBarList	= new List<GuildStyleBar>();

		// The bar list is still empty here, so the first focus targets are only the close button
		// and any detail panel objects; InitInfo refreshes them once bars exist.
		SetFocus ();
	}

	private void Start()
	{
		StartCoroutine(InitInfo(true));
	}
	
    /// <summary>
    /// The guild request must finish before the style request starts, and both must finish before
    /// bars are built, since bar state comes from their responses.
    /// </summary>
    public IEnumerator InitInfo(bool _wait_skip)
	{
		CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
		CommonUtilBase.SetChildActiveRecursively(GuildStyleDetailExec.instance.gameObject, false);

		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.GetGuildInfoStart((GuildInfo _info,GuildMemberInfo[] _menbers) => {
			m_guildInfo = _info;
		}, 0, false, false, false);

        yield return CommonApi.GuildStyleListStart((GuildStyleListResponse _obj) => {
			m_styleEnableInfo = _obj.infoS;
			m_styleStatusInfo = _obj.status_infoS;
		});

		CommonUtilBase.DeleteConnectDialog();
		CommonUtilBase.SetChildActiveRecursively(this.gameObject, true);
		CommonUtilBase.SetChildActiveRecursively(GuildStyleDetailExec.instance.gameObject, true);

		GuildStyleDetailExec.instance.ResetInfo();

		m_backEventSkip = false;

		if (_wait_skip == true)
		{
			yield return new WaitForSeconds (1.0f);
		}

		// Earlier bars are removed so that calling this again rebuilds the list rather than
		// appending duplicates.
		DeleteBar ();

		foreach (GuildStyleElement element in GlobalResources.GLOBAL_RESOURCES.guildStyleData.elements)
		{
			if (GuildUtil.isEnableGuildStyle (element, m_styleStatusInfo))
			{
				CreateBar (element, GetGuildStyleEnableInfo (element.style_no), GuildUtil.GetGuildStyleStatusInfo(m_styleStatusInfo, element));
			}
		}

		// The first enabled style starts out selected, so the detail panel always shows one style
		// after loading.
		SelectExec (m_styleBarList [0]);

		m_FocusCom.SetParts (GetFocusObjList (), true);

		m_styleBarGrid.Reposition ();

		m_pointLabel.text		= m_guildInfo.deliveryPoint.ToString();
    }

	public void WindowOFF()
	{
		m_backEventSkip = true;
		CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
	}

	/// <summary>
	/// Linear search returning the first entry whose style_no matches, or null when the array is
	/// missing or has no match.
	/// </summary>
	private System.Nullable<GuildStyleEnableInfo> GetGuildStyleEnableInfo(int _style_no)
	{
		System.Nullable<GuildStyleEnableInfo>	ret_val	= null;
		GuildStyleEnableInfo	tmp_info;
		GuildStyleEnableInfo[]	tmp_list = m_styleEnableInfo;
		
		if(m_styleEnableInfo != null)
		{
			int i = 0;
			for (; i < tmp_list.Length; ++i)
			{
				tmp_info = tmp_list[ i ];
				if(tmp_info.style_no == _style_no)
				{
					ret_val = tmp_info;
					break;
				}
			}
		}

		return ret_val;
	}

	private void CreateBar(GuildStyleElement _element, System.Nullable<GuildStyleEnableInfo> _enableInfo, System.Nullable<GuildStyleStatusInfo> _statusInfo)
	{
		GameObject	battle_card	= null;
		GuildStyleBar	guild_style_bar	= null; 
		if (m_barPrefab != null)
		{
			// Each bar gets this object and SELECT_METHOD_NAME so that it can report clicks back
			// to SelectExec.
			battle_card	= ChatWindowExec.CreatePreUI(m_barPrefab, m_styleBarGrid.transform);
			if(battle_card != null)
			{
				UIDragPanelContents	bar_exec	= battle_card.AddComponent<UIDragPanelContents>();
				bar_exec.draggablePanel	=	m_styleBarPanel;
				guild_style_bar = battle_card.GetComponent<GuildStyleBar> ();
				guild_style_bar.InfoUpdate (gameObject, SELECT_METHOD_NAME, _element, _enableInfo, _statusInfo);
			}
			m_styleBarList.Add (guild_style_bar);
		}
	}

	private void DeleteBar()
	{
		if(m_styleBarList != null)
		{
			for (int i = 0; i < m_styleBarList.Count; ++i)
			{
				// DestroyImmediate removes the children at once, so the grid Reposition in
				// InitInfo only lays out the new bars; plain Destroy would wait until the end of
				// the frame.
				DestroyImmediate (m_styleBarList [i].gameObject);
			}
			m_styleBarList.Clear ();
		}
	}

	private void SelectExec(GuildStyleBar _select_bar)
	{
		foreach(GuildStyleBar bar in m_styleBarList)
		{
			// Every bar is updated, so only the chosen bar is marked selected and the rest are
			// cleared.
			bar.SelectExec (bar == _select_bar);
		}
		GuildStyleDetailExec.instance.InfoUpdate (_select_bar);
	}

	private void WindowClose()
	{
		GuildManager.m_inst.guildNpcMenu.WindowDisp ();
		Destroy (gameObject);
		Destroy (GuildStyleDetailExec.instance.gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine (OnClickTask(component));
	}

	private	IEnumerator	OnClickTask(GameObject component)
	{
		// The loop runs a single pass and acts only as a breakable block; any click other than the
		// close collider does nothing.
		for (;;)
		{
			if (component.name == UICloseCollider.colliderName)
			{
				WindowClose ();
				break;
			}

			break;
		}

		yield return null;
	}

	public override void OnBackKey ()
	{
		if (m_backEventSkip == true)
		{
			return;
		}
		WindowClose ();
	}

	private void SetFocus()
	{
		m_FocusCom		= UIFocusableComponent.CreateAndSetFocus ( GetFocusObjList ().ToArray(), UIFocusableComponent.OperationMode.STICK, this.gameObject );
		// Submit on the plus or minus button is forwarded to the detail panel's ClickUp or
		// ClickDown; other focused objects are ignored.
		m_FocusCom.onSubmitKeyAction	= (GameObject focusedObject) => {
			if( focusedObject != null ){
				string name = focusedObject.name;

				if (name != null) {
					if (name == FocusName.plusButton) {
						if (GuildStyleDetailExec.instance != null) {
							GuildStyleDetailExec.instance.ClickUp ();
						}
					} else if (name == FocusName.minusButton) {
						if (GuildStyleDetailExec.instance != null) {
							GuildStyleDetailExec.instance.ClickDown ();
						}
					}
				}
			}
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		// Focus order is the style bars in list order, then the close button's parent, then the
		// detail panel's own targets.
		List<GameObject>	ret_val	= new List<GameObject>();
		foreach(GuildStyleBar bar in m_styleBarList)
		{
			ret_val.Add (bar.gameObject);
		}
		ret_val.Add (m_closeBtnLabel.transform.parent.gameObject);

		if (GuildStyleDetailExec.instance != null) {
			ret_val.AddRange (GuildStyleDetailExec.instance.GetFocusObjList ());
		}
		return ret_val;
	}
}
