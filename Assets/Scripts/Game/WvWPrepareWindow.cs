using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 攻城戦の準備画面: the steps before a character copy joins the siege server. The window walks
/// through eState one step at a time; a subclass draws each step (StateChangeInit) and handles
/// the confirm step. The group (force) the copy joins is chosen with the pull-down.
/// </summary>
public class WvWPrepareWindow : UiPanelControl
{
	/// <summary>Forces of the siege; the numbers are the server's team numbers.</summary>
	public enum eGroupKind
	{
		Red = 1,
		Blue = 2,
		Green = 3,
	}

	/// <summary>Steps of the window, in order (stepping back subtracts one).</summary>
	public enum eState
	{
		Prepare01,
		Prepare02,
		Prepare03,
		Prepare04,
		PrepareConfirm,
	}

	[SerializeField] protected UILabel Prepare01Label;
	[SerializeField] protected UILabel Prepare02Label;
	[SerializeField] protected UILabel Prepare03Label;
	[SerializeField] protected UILabel PrepareConfirmLabel;
	[SerializeField] protected UILabel RightTitleLabel;
	[SerializeField] protected UILabel ConfirmButtonLabel;
	[SerializeField] protected UILabel MsgLabel;
	[SerializeField] protected UILabel OKButtonLabel;
	[SerializeField] protected UILabel CloseButtonLabel;
	[SerializeField] protected ItemDescPanel DescPanel;
	[SerializeField] protected PullDownListButton m_GroupPullDown;

	private eState m_State = eState.Prepare01;

	/// <summary>Focus of the window's buttons.</summary>
	protected UIFocusableComponent FocusCom { get; private set; }

	/// <summary>What a click does in the current step.</summary>
	protected Func<GameObject, IEnumerator> StateClickFunc;

	/// <summary>True while a click is being handled; further clicks are ignored meanwhile.</summary>
	protected bool IsClickDisable { get; set; }

	/// <summary>The force the copy joins.</summary>
	public eGroupKind GroupKind { get; set; }

	/// <summary>How many more times the force may be changed.</summary>
	public int GroupChangeableCount { get; set; }

	/// <summary>A copy already exists; joining asks to confirm the changed settings.</summary>
	public bool IsSettingChange { get; set; }

	/// <summary>Items the copy takes to the siege.</summary>
	protected List<InventoryListResponsePacket.Bag> CarryItemList { get; private set; }

	/// <summary>Setting the step redraws the window for it.</summary>
	protected eState State
	{
		get { return m_State; }
		set
		{
			m_State = value;
			StateChangeInit();
		}
	}

	/// <summary>Whether the force pull-down can be pressed.</summary>
	protected bool PullDownListButtonActive
	{
		get { return m_GroupPullDown != null && m_GroupPullDown.ButtonObj.activeSelf; }
		set
		{
			if (m_GroupPullDown != null)
			{
				m_GroupPullDown.ButtonObj.SetActive(value);
			}
		}
	}

	public static WvWPrepareWindow Create()
	{
		return Create(null);
	}

	public static WvWPrepareWindow Create(WvwSimpleCopyCharacterInfo? copy_chara_info)
	{
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/05_Wvw_Window/01_Prepare_Window/PrepareWindow").GetComponent<WvWPrepareWindow>();
		if (copy_chara_info != null)
		{
			window.GroupKind = (eGroupKind)copy_chara_info.Value.team_no;
			window.GroupChangeableCount = copy_chara_info.Value.count_of_team_no_changeable;
			window.IsSettingChange = true;
		}
		return window;
	}

	protected override void Awake()
	{
		base.Awake();

		GroupKind = eGroupKind.Red;
		GroupChangeableCount = 1;
		CarryItemList = new List<InventoryListResponsePacket.Bag>();
		FocusCom = UIFocusableComponent.CreateAndSetFocus(new GameObject[0], UIFocusableComponent.OperationMode.TOP_BOTTOM, gameObject);
	}

	protected virtual IEnumerator Start()
	{
		if (m_GroupPullDown != null)
		{
			List<string> names = new List<string>();
			foreach (eGroupKind kind in Enum.GetValues(typeof(eGroupKind)))
			{
				names.Add(WvWForceInfoControler.GetForceName(kind));
			}
			m_GroupPullDown.Init(names, name =>
			{
				foreach (eGroupKind kind in Enum.GetValues(typeof(eGroupKind)))
				{
					if (WvWForceInfoControler.GetForceName(kind) == name && kind != GroupKind)
					{
						GroupKind = kind;
						--GroupChangeableCount;
					}
				}
				PullDownListButtonActive = false;
			});
			m_GroupPullDown.SelectBar(WvWForceInfoControler.GetForceName(GroupKind));
		}

		State = eState.Prepare01;
		yield break;
	}

	/// <summary>Draws the current step; the subclass sets every label, button and handler.</summary>
	protected virtual void StateChangeInit()
	{
	}

	public override void OnChildClick(GameObject component)
	{
		if (IsClickDisable || StateClickFunc == null)
		{
			return;
		}
		if (component.name == "CloseButton")
		{
			Delete();
			return;
		}
		StartCoroutine(ClickExec(component));
	}

	private IEnumerator ClickExec(GameObject component)
	{
		IsClickDisable = true;
		yield return StateClickFunc(component);
		IsClickDisable = false;
	}

	/// <summary>Explanation step: OK goes on.</summary>
	protected IEnumerator StateClick_Prepare01(GameObject component)
	{
		if (component.name == "OKButton")
		{
			State += 1;
		}
		yield break;
	}

	/// <summary>Force step: the confirm button opens the force choice while a change is left; OK goes on.</summary>
	protected IEnumerator StateClick_Prepare02(GameObject component)
	{
		if (component.name == "OKButton")
		{
			State += 1;
		}
		else if (component.name == "ConfirmButton")
		{
			PullDownListButtonActive = GroupChangeableCount > 0;
		}
		yield break;
	}

	/// <summary>Carried items step: OK goes on.</summary>
	protected IEnumerator StateClick_Prepare03(GameObject component)
	{
		if (component.name == "OKButton")
		{
			State += 1;
		}
		yield break;
	}

	/// <summary>Last step; what joining does is the subclass's.</summary>
	protected virtual IEnumerator StateClick_PrepareConfirm(GameObject component)
	{
		yield break;
	}

	/// <summary>The copy (character player_no) gets the own character's shortcut bar.</summary>
	protected void ShortCutCopy(int player_no)
	{
		string from = ShortCutManager.m_inst.loginCharaNo.ToString();
		string to = player_no.ToString();
		for (int i = 0; i < ShortCutManager.SHORTCUT_MAX_COUNT; i++)
		{
			string kindKey = "_SHORTCUT_kind" + i;
			string idKey = "_SHORTCUT_id" + i;
			if (PlayerPrefs.HasKey(from + kindKey))
			{
				PlayerPrefs.SetInt(to + kindKey, PlayerPrefs.GetInt(from + kindKey));
				PlayerPrefs.SetString(to + idKey, PlayerPrefs.GetString(from + idKey, string.Empty));
			}
		}
		PlayerPrefs.Save();
	}

	public override void OnBackKey()
	{
		if (!IsClickDisable)
		{
			Delete();
		}
	}

	protected void Delete()
	{
		Destroy(gameObject);
	}
}
