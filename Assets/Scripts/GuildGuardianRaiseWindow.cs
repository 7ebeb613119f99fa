/*
 * Shows one guild guardian, chosen by uid, with its name, the guild's delivery points, its unspent
 * status points and a status description, and offers buttons that open a level-up or a status-up
 * window. Create instantiates the prefab and stores the uid. Awake fills the fixed labels, blocks
 * clicks and sets keyboard focus, and Start runs ReloadInfo to the end before allowing clicks. A
 * button click keeps clicks blocked while a child window is open, hides this panel until that
 * window is destroyed, then reloads the data from the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildGuardianRaiseWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_LvUpButtonLabel;

	[SerializeField]
	private UILabel m_StatusUpButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_GPLabel;

	[SerializeField]
	private UILabel m_StatusPointLabel;

	[SerializeField]
	private UILabel m_StatusPointNumLabel;

	[SerializeField]
	private ItemDescPanel m_DescPanel;

	[SerializeField]
	private UISprite m_LvUpButtonSprite;

	[SerializeField]
	private BoxCollider m_LvUpButtonCol;

	/// <summary>
	/// Checked by OnBackKey and OnChildClick. It is true from Awake until the first load ends and
	/// while a click task runs, so a second click cannot start a parallel task.
	/// </summary>
	private bool m_IsClickDisable;

	private long m_UID;

	private GuardianData[] m_GuardianData;

	/// <summary>
	/// Null when the uid is missing from the server's list; ReloadInfo then stops right after
	/// clearing the description.
	/// </summary>
	private GuardianData? m_SelectGuardianData;

	private FacilityData[] m_FacilityDatas;

	private UIFocusableComponent m_FocusCom;

	public static GuildGuardianRaiseWindow Create(long uid)
	{
		// The uid is set only here, so the window must be made through Create; Start runs later
		// than this assignment, so ReloadInfo sees the uid.
		GuildGuardianRaiseWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Ui/FacilityUi/GuardianRaiseWindow").GetComponent<GuildGuardianRaiseWindow>();
		window.m_UID = uid;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = string.Empty;
		m_LvUpButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4268);
		m_StatusUpButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4269);
		m_CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);
		m_GPLabel.text = string.Empty;
		m_StatusPointLabel.text = StringTable.GetStringTable((StringTable.TableData)4270);
		m_StatusPointNumLabel.text = string.Empty;
		m_IsClickDisable = true;
		SetFocus();
	}

	private void Delete()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator Start()
	{
		IEnumerator reload = ReloadInfo();
		// Steps the reload by hand inside this coroutine, so clicks are allowed only after all
		// three requests and the label updates have finished.
		while (reload.MoveNext())
		{
			yield return reload.Current;
		}
		m_IsClickDisable = false;
	}

	public override void OnBackKey()
	{
		if (!m_IsClickDisable)
		{
			Delete();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (!m_IsClickDisable)
		{
			CommonUtilBase.StartCoroutine(OnClickTask(component));
		}
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		m_IsClickDisable = true;
		if (component.name == "m_CloseButton")
		{
			// The flag is left set on close, because the object is being destroyed.
			Delete();
			yield break;
		}
		else if (component.name == Module.gwn<string>(3240057036u))
		{
			yield return CommonUtilBase.StartCoroutine(ClickLevelUpButton());
		}
		else if (component.name == "m_StatusUpButton")
		{
			yield return CommonUtilBase.StartCoroutine(ClickStatusUpButton());
		}
		m_IsClickDisable = false;
	}

	private IEnumerator ReloadInfo()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] menbers)
		{
			m_GPLabel.text = CommonUtil.GetTextOfMoneyAmount(info.deliveryPoint, false) + Module.gwn<string>(12364790u);
		}, 0, false);
		// Cleared before the request, so a guardian absent from the new list is not shown from the
		// previous load.
		m_SelectGuardianData = null;
		yield return CommonApi.GuildGuardianGetInfo(delegate(GuardianData[] data)
		{
			m_GuardianData = data;
			for (int i = 0; i < m_GuardianData.Length; i++)
			{
				if (m_GuardianData[i].uid == m_UID)
				{
					m_SelectGuardianData = m_GuardianData[i];
					break;
				}
			}
		});
		yield return CommonApi.GuildGuardianGetFacilityInfo(delegate(FacilityData[] datas)
		{
			m_FacilityDatas = datas;
		});
		// The connect dialog is removed before the early exits below, so it does not stay open
		// when the guardian or its level row is missing.
		CommonUtilBase.DeleteConnectDialog();
		m_DescPanel.DescText = string.Empty;
		if (!m_SelectGuardianData.HasValue)
		{
			yield break;
		}
		Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(m_SelectGuardianData.Value.mob_no);
		if (monster != null)
		{
			m_TitleLabel.text = monster.monster_jname;
		}
		GuardianLevelsElement currentDataElement = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.find(m_SelectGuardianData.Value.exp);
		if (currentDataElement == null)
		{
			yield break;
		}
		// With no row for the next level, the level-up collider is disabled and its label and
		// sprite are greyed, so the button cannot be clicked.
		GuardianLevelsElement nextDataElement = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.findFromLevel(currentDataElement.level + 1);
		if (nextDataElement == null)
		{
			m_LvUpButtonCol.enabled = false;
			m_LvUpButtonLabel.color = new Color32(121, 121, 121, byte.MaxValue);
			m_LvUpButtonSprite.color = new Color32(121, 121, 121, byte.MaxValue);
		}
		else
		{
			m_LvUpButtonCol.enabled = true;
			m_LvUpButtonLabel.color = Color.white;
			m_LvUpButtonSprite.color = Color.white;
		}
		int currentHaveStatus = m_SelectGuardianData.Value.mhp + m_SelectGuardianData.Value.atk + m_SelectGuardianData.Value.matk + m_SelectGuardianData.Value.def + m_SelectGuardianData.Value.mdef + m_SelectGuardianData.Value.cri;
		// Budget for the current level minus the six stats already spent. For example, a budget of
		// 30 with stats summing to 24 shows 6. A sum above the budget is clamped to 0.
		int remainPoint = currentDataElement.point - currentHaveStatus;
		if (remainPoint < 0)
		{
			remainPoint = 0;
		}
		m_StatusPointNumLabel.text = remainPoint.ToString();
		m_DescPanel.DescText = GuildGuardianWindow.GetGuardianStatusString(m_SelectGuardianData.Value.status_text, m_SelectGuardianData.Value.mob_no, m_SelectGuardianData.Value.exp, m_SelectGuardianData.Value.mhp, m_SelectGuardianData.Value.atk, m_SelectGuardianData.Value.matk, m_SelectGuardianData.Value.def, m_SelectGuardianData.Value.mdef, m_SelectGuardianData.Value.cri, m_FacilityDatas);
	}

	private IEnumerator ClickLevelUpButton()
	{
		gameObject.SetActive(false);
		GuildGuardianRaiseLvUpWindow window = GuildGuardianRaiseLvUpWindow.Create(m_UID);
		// Unity's overloaded == makes a destroyed window compare equal to null, so this loop waits
		// one frame at a time until the child window is closed.
		while (window != null)
		{
			yield return null;
		}
		gameObject.SetActive(true);
		yield return CommonUtilBase.StartCoroutine(ReloadInfo());
	}

	private IEnumerator ClickStatusUpButton()
	{
		gameObject.SetActive(false);
		GuildGuardianRaiseStatusUpWindow window = GuildGuardianRaiseStatusUpWindow.Create(m_UID);
		while (window != null)
		{
			yield return null;
		}
		gameObject.SetActive(true);
		yield return CommonUtilBase.StartCoroutine(ReloadInfo());
	}

	private void SetFocus()
	{
		// The focus order follows GetFocusObjList: level-up, then status-up, then close. The last
		// two are the parent objects of their labels.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EnterToClick, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_LvUpButtonCol.gameObject);
		list.Add(m_StatusUpButtonLabel.transform.parent.gameObject);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return list;
	}
}
