/*
 * Shows a list of branch skills to pick from, with a detail window beside it that shows the
 * highlighted one. Create instantiates the window, which runs Awake, then calls Init. Awake builds
 * the detail window, the bar click hook and the focus component. Init then adds one bar per next
 * skill and refreshes the focus parts. Closing the detail window reports its result and the
 * selected skill through the callback, then destroys this window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillBranchWindow : UiPanelControl
{
	[SerializeField] private ScrollBarPanel_lambda	m_ScrollBarPanel;
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_BackButtonLabel;
	[SerializeField] private UILabel m_TextLabel;

	List<SkillItemBar>          m_BarList;
	GameObject	                m_BarPrefab;

	SkillItemElement	m_TargetSkill;
	SkillItemElement	m_SelectSkill;
	SkillItemElement[]	m_NextSkills;
	SkillItemBar		m_SelectSkillBar;
	SkillLevelUpWindow	m_SkillDetailWindow;

	Action<GameConstants.WindowResult, SkillItemElement> m_Result;
	UIFocusableComponent	m_FocusCom;


	/// <summary>
	/// 生成
	/// </summary>
	public static SkillBranchWindow Create(Action<GameConstants.WindowResult, SkillItemElement> result, SkillItemElement tgtSkill, SkillItemElement[] nextSkills)
	{
		// Init runs after instantiation, so Awake has already built the focus component and the
		// detail window that Init and CreateBar rely on.
		SkillBranchWindow window = CommonApiBase.CreateUi("Windows/SkillBranchWindow", "MainScene").GetComponent<SkillBranchWindow>();
		window.Init(result, tgtSkill, nextSkills);

		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		m_BarList = new List<SkillItemBar>();
		// ボタン
		m_BarPrefab = (GameObject)Resources.Load("Prefabs/Dialogs/SkillLevelBranch/SkillLevelBar");

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.가이던스_분기_목록);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Empty_s);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.가이던스_분기_목록_힌트);

		// スキル個別ウィンドウにてリクエストフォーカスを呼び出すため、ここで生成て
		m_SkillDetailWindow = SkillLevelUpWindow.Create((res) => {
			CloseEvent(res);
		});

		var position = m_SkillDetailWindow.transform;
		position.SetLocalPosX(300.0f);

		// The detail window's on/off event shows or hides this window along with it.
		m_SkillDetailWindow.OnOffEvent += (value) =>
		{
			SetActive(value);
		};

		m_SkillDetailWindow.BranchWindow = this;

		m_ScrollBarPanel.BarClickFunc = (bar) => {
			ClickBar(bar);
		};

		// The bar list is still empty here, so the first focus set holds only the back button;
		// Init replaces it once the bars exist.
		SetFocus();
	}


	private void Init(Action<GameConstants.WindowResult, SkillItemElement> result, SkillItemElement tgtSkill, SkillItemElement[] nextSkills)
	{
		m_Result = result;
		m_ScrollBarPanel.ScrollReset();

		CommonUtilBase.CreateConnectDialog();


		m_TargetSkill	= tgtSkill;
		m_NextSkills	= nextSkills;

		// The index is passed so unlabeled branches get a letter matching their position.
		for (int i = 0; i < m_NextSkills.Length; i++)
		{
			CreateBar(m_NextSkills[i], i);
		}

		CommonUtilBase.DeleteConnectDialog();
		// Bars come first in the focus order, then the back button.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}


	/// <summary>
	/// バーの生成
	/// </summary>
	private void CreateBar(SkillItemElement ele, int branch_cnt)
	{
		if (m_BarPrefab == null)
		{
			return;
		}
		// バー作成
		var barObject = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);
		if (barObject == null)
		{
			return;
		}
		m_ScrollBarPanel.AddBar(barObject);
		var item_bar = barObject.GetComponent<SkillItemBar>();

		item_bar.Element = ele;
		item_bar.SetEquipMark(false);
		item_bar.DesableJexpLabel();
		item_bar.SetSpLabelText(GetTypeText(ele, branch_cnt));
		m_BarList.Add(item_bar);

		// The first bar always becomes selected. A later bar takes over when the detail window has
		// no selected skill or already shows that same skill.
		if (m_SelectSkill == null)
		{
			ClickBar(barObject);
		}
		else if (m_SkillDetailWindow.SelectSkill == null || m_SkillDetailWindow.SelectSkill == ele)
		{
			ClickBar(barObject);
		}
	}


	private string GetTypeText(SkillItemElement ele, int branch_cnt)
	{
		// The table string plus "{0}" forms the label; the branch type is used if set, otherwise a
		// letter. For example, index 2 increments 'A' twice, giving 'C'.
		var format = StringTable.GetStringTable(StringTable.TableData.falignment_falignment) + "{0}";
		if (string.IsNullOrEmpty(ele.branchType))
		{
			char branchLetter = 'A';
			for (int i = 0; i < branch_cnt; i++)
			{
				branchLetter++;
			}
			format = string.Format(format, branchLetter);
		}
		else
		{
			format = string.Format(format, ele.branchType);
		}
		return format;
	}

	/// <summary>
	/// バーがクリックされた時
	/// </summary>
	private void ClickBar(GameObject barObject)
	{
		var board = barObject.GetComponent<SkillItemBar>();
		// Only one bar stays highlighted: the previous one is cleared before the new one is
		// highlighted and shown in the detail window.
		if (m_SelectSkillBar != null)
		{
			m_SelectSkillBar.ChangeColor(false);
		}
		m_SelectSkillBar = board;
		board.ChangeColor(true);

		m_SelectSkill = board.Element;
		m_SkillDetailWindow.InfoUpdate(m_SelectSkill);
	}


	/// <summary>
	/// 閉じるイベント
	/// </summary>
	private void CloseEvent(GameConstants.WindowResult result)
	{
		// Reports the last selected skill with the result, then removes this window.
		m_Result(result, m_SelectSkill);
		GameObject.Destroy(gameObject);
	}

	//--------------------
	//現在開いている画面が切り替わる時
	private void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}


	//UIFocusableComponentでフォーカスを制御できないボタンを
	//クリックで閉じたり、UIFocusManager.RemoveFocus()を呼ぶようにする。
	public override void OnChildClick(GameObject component)
	{
		var btn_name = component.name;
		// Only the button named "ButtonHide" is handled; it closes the detail window instead of
		// this one directly.
		if (btn_name == "ButtonHide")
		{
			m_SkillDetailWindow.Close();
		}
	}


	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONAL_OR_VERTICAL, gameObject);
		m_FocusCom.onSubmitKeyAction = (focusedObject) =>
		{
			// Submitting on a bar hands input focus to the detail window; other focused objects do
			// nothing here.
			if (focusedObject != null && focusedObject.name == "skill_view_bar")
			{
				m_SkillDetailWindow.ReqFocus();
			}
		};
	}


	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach(var item in m_BarList)
		{
			focusObjs.Add(item.gameObject);
		}
		focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
	//----------------------------------



	public void ReqFocus()
	{
		UIFocusManager.RequestFocus(m_FocusCom);
	}
}
