/*
 * Runs the window for employing a guild guardian, listing each guardian type as a selectable bar.
 * Start loads the player's guild role and the guardian, delivery and facility data, then builds
 * the bars and selects the first one. Selecting a bar compares that guardian's required items with
 * what the guild has delivered and sets the OK button to either employ or open a delivery window.
 * After either action, the data is reloaded and the same bar is evaluated again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GuildGuardianEmployWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_LeftTitleLabel;
	[SerializeField]
	private UILabel m_RightTitleLabel;
	[SerializeField]
	private UILabel m_LeftDescLabel;
	[SerializeField]
	private UILabel m_RightDescLabel;
	[SerializeField]
	private UILabel m_CloseButtonLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private ScrollBarPanel m_BarScrollPanel;
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;
	[SerializeField]
	private UISprite m_OKButtonSprite;
	[SerializeField]
	private BoxCollider m_OKButtonCol;

	/// <summary>
	/// Filled by the scroll panel's callback in Start; it stays empty until then, so the focus list
	/// holds only the two buttons before that.
	/// </summary>
	private List<GuildGuardianMobBar> m_BarList;

	private GuildGuardianMobBar m_SelectBar = null;
	/// <summary>
	/// Starts true so that back-key and child clicks are ignored until Start has finished loading
	/// and building the bars.
	/// </summary>
	private bool m_IsClickDisable = true;

	private GuardianDeliveData[] m_GuardianDeliveData;

	/// <summary>
	/// True when every required item of the selected guardian has a delivered amount at least equal
	/// to its required amount.
	/// </summary>
	private bool m_EmployEnable = false;
	/// <summary>
	/// True only when the player is the guild leader or has sub_leader_flg equal to 1.
	/// </summary>
	private bool m_EmployUseFlag = false;
	private bool m_IsAppointGuardian = false;
	private int m_CageNum = 0;
	private int m_GuardianNum = 0;

	private UIFocusableComponent m_FocusCom;

	static public GuildGuardianEmployWindow Create()
	{
		var result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Window/GuildGuardianEmployWindow").GetComponent<GuildGuardianEmployWindow>();
		return result;
	}

	protected override void Awake()
	{
		base.Awake();
		m_BarList = new List<GuildGuardianMobBar>();
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_37);
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_42);
		m_LeftDescLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_43);
		m_RightDescLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_44);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SystemUI1_0);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_45);
		// The OK button takes no clicks until a bar selection decides its state.
		m_OKButtonCol.enabled = false;
		m_IsClickDisable = true;
	}

	private void Delete()
	{
		// The bars are released through the scroll panel before the window object itself is
		// destroyed.
		m_BarScrollPanel.AllBarDestroy();
		Destroy(this.gameObject);
	}

	private IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();

		m_EmployUseFlag = false;
		yield return CommonApi.GetGuildInfoStart((guildinfo, member) =>
		{
			if (guildinfo.leader_no != PlayerController.inst.fieldPlayer.playerNo)
			{
				var info = System.Array.Find(member, memberInfo => (PlayerController.inst.fieldPlayer.playerNo == memberInfo.charactor_no));
				if (info.sub_leader_flg == 1)
				{
					m_EmployUseFlag = true;
				}
			}
			else
			{
				m_EmployUseFlag = true;
			}
		}, 0, true);

		CommonUtilBase.DeleteConnectDialog();

		// SelectBar_Set reads m_GuardianDeliveData and the cage and guardian counts, so this must
		// finish before any bar is selected.
		yield return ReloadInfo();
		if (m_BarList.Count == 0)
		{
			m_BarScrollPanel.CreateAndSetBar<GuildGuardianMobBar>((bar, idx) =>
			{
				// OnClickTask matches on this exact name to recognise a bar click.
				bar.name = "GuildGuardianMobBar";
				bar.SetParameter(GlobalResources.GLOBAL_RESOURCES.guildGuardianData.elements[idx]);
				if (idx == 0)
				{
					SelectBar_Set(bar);
				}
			}, (list) =>
			{
				m_BarList = list;
			}, GlobalResources.GLOBAL_RESOURCES.guildGuardianData.elements.Length,
			GuildGuardianMobBar.ResPath, this);
		}

		// Both buttons get this panel as their panelControll, added only after loading so that
		// early clicks are not set up.
		m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_IsClickDisable = false;

		SetFocus();
	}

	public override void OnBackKey()
	{
		if (m_IsClickDisable == false)
		{
			Delete();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_IsClickDisable == false)
		{
			CommonUtilBase.StartCoroutine(OnClickTask(component));
		}
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		m_IsClickDisable = true;
		string name = component.name;
		// Clicks are dispatched by the clicked object's name.
		if (name == "CloseButtonLabel")
		{
			Delete();
		}
		else if (name == "OkButtonLabel")
		{
			// Started as a separate coroutine, so the click flag below is cleared before this flow
			// ends.
			CommonUtilBase.StartCoroutine(ClickOkButton());
		}
		else if (name == "GuildGuardianMobBar")
		{
			var bar = component.GetComponent<GuildGuardianMobBar>();
			if (bar != null)
			{
				SelectBar_Set(bar);
			}
		}
		m_IsClickDisable = false;
		yield break;
	}

	private void SelectBar_Set(GuildGuardianMobBar bar)
	{
		SelectBar_Set(bar, false);
	}

	private void SelectBar_Set(GuildGuardianMobBar bar, bool force)
	{
		// Passing force as true re-evaluates the current bar, which is needed after a reload
		// changes the data.
		if (force == false && m_SelectBar == bar)
		{
			//既に選択されている場合は何もしない
			return;
		}

		if (m_SelectBar != null)
		{
			m_SelectBar.ChangeNormalColor();
		}
		m_SelectBar = bar;       //新しく選択する
		m_ItemDescPanel.DescText = string.Empty;
		m_SelectBar.ChangeSelectColor();

		m_EmployEnable = true;
		var selectSame = new List<GuardianDeliveData>();
		for (int i = 0; i < m_GuardianDeliveData.Length; ++i)
		{
			if (m_GuardianDeliveData[i].guardian == m_SelectBar.GuardianElem.id)
			{
				selectSame.Add(m_GuardianDeliveData[i]);
			}
		}

		int useGuardianDevilery = 0;
		{
			for (int i = 0; i < m_SelectBar.GuardianElem.items.Length; ++i)
			{
				// An item number of 0 and an item missing from the item table are both skipped, so
				// neither blocks employment.
				if (m_SelectBar.GuardianElem.items[i].no == 0)
				{
					continue;
				}

				var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectBar.GuardianElem.items[i].no);
				if (item == null)
				{
					continue;
				}

				// Reset for each item, so an item with no matching delivery shows and compares as
				// 0.
				useGuardianDevilery = 0;
				foreach (var deliver in selectSame)
				{
					if (deliver.item_no == item.itemNo)
					{
						useGuardianDevilery = deliver.amout;
						break;
					}
				}

				// Each item adds a line such as "name  3/5" for 3 delivered out of 5 required, and
				// that shortfall makes employment unavailable.
				m_ItemDescPanel.DescText = m_ItemDescPanel.DescText + "\n" + item.jpName + string.Format("  {0}/{1}", useGuardianDevilery, m_SelectBar.GuardianElem.items[i].amount);

				if (useGuardianDevilery < m_SelectBar.GuardianElem.items[i].amount)
				{
					m_EmployEnable = false;
				}
			}
		}

		if (m_EmployEnable)
		{
			m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_37);
			// When all items are met, employing also needs leader rights and a free cage; with 3
			// cages and 3 guardians the button stays grey and unclickable.
			if (m_EmployUseFlag && m_CageNum > m_GuardianNum)
			{
				m_OKButtonCol.enabled = true;
				m_OKButtonLabel.color = Color.white;
				m_OKButtonSprite.color = Color.white;
			}
			else
			{
				m_OKButtonCol.enabled = false;
				m_OKButtonLabel.color = new Color32(121, 121, 121, 255);
				m_OKButtonSprite.color = new Color32(121, 121, 121, 255);
			}
		}
		else
		{
			// When items are missing, the button stays clickable with the other label so that
			// ClickOkButton can open the delivery window.
			m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildGuardian_45);
			m_OKButtonCol.enabled = true;
			m_OKButtonLabel.color = Color.white;
			m_OKButtonSprite.color = Color.white;
		}
	}

	private IEnumerator ReloadInfo()
	{
		CommonUtilBase.CreateConnectDialog();

		m_IsAppointGuardian = false;

		m_GuardianNum = 0;
		// A null result leaves m_GuardianNum at 0.
		yield return CommonApi.GuildGuardianGetInfo((data) =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Length; i++)
				{
					if (data[i].taking_state != 0)
					{
						m_IsAppointGuardian = true;
						break;
					}
				}
				m_GuardianNum = data.Length;
			}
		});

		yield return CommonApi.GuildGuardianGetDelive((data) =>
		{
			m_GuardianDeliveData = data;
		});

		// Cage capacity is the default count plus the value of every owned facility whose table
		// entry has type 6; for example, a default of 2 plus two such facilities with value 1
		// gives 4.
		m_CageNum = GuildGuardianWindow.GetCageDefaultNum();
		yield return CommonApi.GuildGuardianGetFacilityInfo((datas) =>
		{
			foreach (var data in datas)
			{
				var elem = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find(data.facility_no);
				if (elem == null)
				{
					continue;
				}
				if (elem.type != 6)
				{
					continue;
				}
				m_CageNum += elem.value;
			}
		});

		CommonUtilBase.DeleteConnectDialog();
	}

	private IEnumerator ClickOkButton()
	{
		// The window is hidden while the delivery window or the employ dialogs are shown, and it
		// is shown again afterwards.
		this.gameObject.SetActive(false);

		if (m_EmployEnable == false)
		{
			var deliverWindow = GuildGuardianDeliverWindow.Create(m_SelectBar.GuardianElem);
			// The loop waits until the delivery window reference compares equal to null, as a
			// destroyed Unity object does.
			while (deliverWindow != null)
			{
				yield return null;
			}
		}
		else
		{
			GuardianGetData? guardianGetData = null;
			yield return CommonApi.GuildGuardianGet((data) =>
			{
				guardianGetData = data;
			}, m_SelectBar.GuardianElem.id);

			// With no result from the server, a generic system message box is shown instead.
			if (guardianGetData.HasValue)
			{
				var GuildGuardianMonster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(guardianGetData.Value.mob_no);
				if (GuildGuardianMonster != null)
				{
					var message = string.Format(StringTable.GetStringTable(StringTable.TableData.GuildGuardian_54), GuildGuardianMonster.monster_jname);
					message = message + "\n" + StringTable.GetStringTable(StringTable.TableData.GuildGuardian_55) + "\n" + StringTable.GetStringTable(StringTable.TableData.GuildGuardian_56);
					yield return CommonApiBase.MessageBoxStart(() => { },
						StringTable.GetStringTable(StringTable.TableData.GuildGuardian_37),
						message, true);
				}
			}
			else
			{
				yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
			}
		}

		this.gameObject.SetActive(true);
		yield return CommonUtilBase.StartCoroutine(ReloadInfo());

		// The forced reselection rebuilds the item counts and button state from the reloaded data,
		// and focus then returns to the same bar.
		SelectBar_Set(m_SelectBar, true);
		m_FocusCom.SelectObject(m_SelectBar.gameObject, false);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.right, this.gameObject);
		// The cancel key moves focus to the close button and does not close the window.
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		// Focus order is the close button, then every bar in list order, then the OK button.
		List<GameObject> returnList = new List<GameObject>();
		returnList.Add(m_CloseButtonLabel.transform.parent.gameObject);
		for (int i = 0; i < m_BarList.Count; i++)
		{
			returnList.Add(m_BarList[i].gameObject);
		}
		returnList.Add(m_OKButtonLabel.transform.parent.gameObject);
		return returnList;
	}
}
