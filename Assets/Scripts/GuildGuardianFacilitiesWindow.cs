/*
 * Lists one bar per facility type from the guild guardian facility data, showing the element the
 * guild can work on next with its exp progress, and lets the player select a bar and open a
 * deliver window for it. Start loads the guild's facility records and guild info through
 * ReloadInfo, builds each bar with BarInit, selects the first bar, then enables input and sets
 * focus. m_IsClickDisable blocks the back key and clicks while loading and while a click task
 * runs. After the deliver window closes, ClickOkButton rebuilds everything and refreshes focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildGuardianFacilitiesWindow : UiPanelControl
{
	public static GuildGuardianFacilitiesWindow Create()
	{
		GuildGuardianFacilitiesWindow result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Window/GuildGuardianFacilitiesWindow/GuildGuardianFacilitiesWindowPanel").GetComponent<GuildGuardianFacilitiesWindow>();
		return result;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_PERMUTATION_FACILITY_STOCK);
		this.m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_PERMUTATION_DESC);
		this.m_LeftDescLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_PERMUTATION_FACILITY_DESC);
		this.m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ITEM_MENU_CLOSE_BUTTON);
		this.m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_PERMUTATION_FACILITY_RELEASE);
		// Input stays blocked until Start has finished loading; Start clears this flag.
		this.m_IsClickDisable = true;
	}

	private void Delete()
	{
		this.m_BarScrollPanel.AllBarDestroy();
		this.m_BarList = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator Start()
	{
		yield return this.ReloadInfo();
		// Each button is the parent object of its label; registering this panel on it lets
		// OnChildClick match the button by its object name.
		this.m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		this.m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		this.m_IsClickDisable = false;
		this.SetFocus();
		yield break;
	}

	public override void OnBackKey()
	{
		if (this.m_IsClickDisable)
		{
			return;
		}
		this.Delete();
	}

	public override void OnChildClick(GameObject component)
	{
		if (this.m_IsClickDisable)
		{
			return;
		}
		CommonUtilBase.StartCoroutine(this.OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// The flag stays set for the whole task, including the wait in ClickOkButton, so clicks
		// during that wait are ignored.
		this.m_IsClickDisable = true;
		string key = component.name;
		GuildGuardianFacilitiesBar bar = component.GetComponent<GuildGuardianFacilitiesBar>();
		if (key == "CloseButtonSprite")
		{
			this.Delete();
		}
		else if (key == "OKButtonSprite")
		{
			yield return CommonUtilBase.StartCoroutine(this.ClickOkButton());
		}
		else if (bar != null)
		{
			this.SelectBar_Set(bar, false);
		}
		this.m_IsClickDisable = false;
		yield break;
	}

	/// <summary>
	/// Highlights the bar and fills the right pane. The same bar is skipped unless force is set.
	/// Passing null clears only the description and then returns.
	/// </summary>
	private void SelectBar_Set(GuildGuardianFacilitiesBar bar, bool force)
	{
		if (!force && this.m_SelectBar == bar)
		{
			return;
		}
		if (this.m_SelectBar != null)
		{
			this.m_SelectBar.ChangeNormalColor();
		}
		this.m_SelectBar = bar;
		this.m_ItemDescPanel.DescText = string.Empty;
		if (this.m_SelectBar == null)
		{
			return;
		}
		this.m_SelectBar.ChangeSelectColor();
		this.m_RightBarNameLabel.text = this.m_SelectBar.NameLabel.text;
		this.m_ItemDescPanel.DescText = this.m_SelectBar.FacilityElem.text;
		this.m_RightBarExpLabel.text = string.Empty;
		if (this.m_SelectBar.FacilityElem.exp_long > 0L)
		{
			// Multiplying before dividing keeps the integer percent exact to truncation, e.g.
			// ExpLong 250 of exp_long 1000 gives 25, shown as "25%"; exp beyond the target is
			// capped at 100.
			long expPercent = Math.Min(100L, 100L * this.m_SelectBar.ExpLong / this.m_SelectBar.FacilityElem.exp_long);
			this.m_RightBarExpLabel.text = expPercent.ToString() + "%";
		}
		if (this.m_FacilityDatas == null)
		{
			return;
		}
		// Looks for the guild's owned record whose element is the one this bar shows. If its
		// stored exp already meets that element's exp_long, OK is disabled and greyed. A bar
		// showing an element the guild does not own leaves this false, so OK is enabled.
		bool isExpReached = false;
		for (int index = 0; index < this.m_FacilityDatas.Length; index++)
		{
			FacilityData facilityData = this.m_FacilityDatas[index];
			GuildGuardianFacilityElement elementData = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find(facilityData.facility_no);
			if (elementData != null && elementData.no == this.m_SelectBar.FacilityElem.no)
			{
				isExpReached = (this.m_SelectBar.ExpLong >= elementData.exp_long);
				break;
			}
		}
		if (isExpReached)
		{
			this.m_OKButtonCol.enabled = false;
			this.m_OKButtonSprite.color = new Color32(121, 121, 121, byte.MaxValue);
			this.m_OKButtonLabel.color = new Color32(121, 121, 121, byte.MaxValue);
		}
		else
		{
			this.m_OKButtonCol.enabled = true;
			this.m_OKButtonSprite.color = Color.white;
			this.m_OKButtonLabel.color = Color.white;
		}
	}

	private IEnumerator ReloadInfo()
	{
		this.m_BarScrollPanel.AllBarDestroy();
		if (this.m_BarList != null)
		{
			this.m_BarList.Clear();
		}
		// The connect dialog covers both server calls, which run one after the other.
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GuildGuardianGetFacilityInfo(delegate(FacilityData[] datas)
		{
			this.m_FacilityDatas = datas;
		});
		// Stays null if the callback never runs; BarInit then skips the rank and skill checks.
		GuildInfo? guildInfo = default(GuildInfo?);
		yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] menbers)
		{
			guildInfo = new GuildInfo?(info);
		}, 0, false, false, true);
		CommonUtilBase.DeleteConnectDialog();
		// Bar idx maps to types[idx], so bar order follows the key order of
		// elementsTypeDictionary.
		int[] types = new int[GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.elementsTypeDictionary.Keys.Count];
		GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.elementsTypeDictionary.Keys.CopyTo(types, 0);
		this.m_BarScrollPanel.CreateAndSetBar<GuildGuardianFacilitiesBar>(delegate(GuildGuardianFacilitiesBar bar, int idx)
		{
			this.BarInit(bar, types[idx], guildInfo);
		}, delegate(List<GuildGuardianFacilitiesBar> list)
		{
			this.m_BarList = list;
		}, types.Length, GuildGuardianFacilitiesBar.ResPath, this);
		if (this.m_BarList.Count > 0)
		{
			// force is needed so the new first bar is highlighted and the OK state is recomputed.
			this.SelectBar_Set(this.m_BarList[0], true);
		}
		yield break;
	}

	private IEnumerator ClickOkButton()
	{
		if (this.m_SelectBar)
		{
			// The window is hidden while the deliver window is open.
			base.gameObject.SetActive(false);
		}
		GuildGuardianDeliverWindow guildGuardianDeliverWindow = GuildGuardianDeliverWindow.Create(this.m_SelectBar.FacilityElem, this.m_SelectBar.ExpLong);
		// Unity's overloaded equality makes the reference compare equal to null once the deliver
		// window is destroyed, so this polls once per frame until then.
		while (guildGuardianDeliverWindow != null)
		{
			yield return null;
		}
		base.gameObject.SetActive(true);
		yield return CommonUtilBase.StartCoroutine(this.ReloadInfo());
		this.SetFocus();
		yield break;
	}

	private void BarInit(GuildGuardianFacilitiesBar bar, int type, GuildInfo? guildInfo)
	{
		bar.gameObject.name = "FacilitiesBar";
		// Picks the owned element of this type (the last match if the guild has several), takes
		// its stored exp, then chooses which element the bar shows.
		List<GuildGuardianFacilityElement> listFromType = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.GetListFromType(type);
		long exp_long = 0L;
		GuildGuardianFacilityElement guildGuardianFacilityElement = null;
		if (this.m_FacilityDatas != null)
		{
			foreach (FacilityData facilityData in this.m_FacilityDatas)
			{
				GuildGuardianFacilityElement guildGuardianFacilityElement2 = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find(facilityData.facility_no);
				if (guildGuardianFacilityElement2 != null)
				{
					if (guildGuardianFacilityElement2.type == type)
					{
						guildGuardianFacilityElement = guildGuardianFacilityElement2;
						exp_long = facilityData.exp_long;
					}
				}
			}
		}
		GuildGuardianFacilityElement guildGuardianFacilityElement3;
		// A facility only moves on to the next element of its type once its stored exp reaches the
		// current element's exp_long; otherwise the bar keeps the current element, or the first
		// element of the type when the guild owns none.
		if (guildGuardianFacilityElement != null && exp_long >= guildGuardianFacilityElement.exp_long)
		{
			guildGuardianFacilityElement3 = null;
			// The bound Count - 1 keeps j + 1 in range; if the owned element is the last of its
			// type, no next element is found and the value stays null.
			for (int j = 0; j < listFromType.Count - 1; j++)
			{
				if (guildGuardianFacilityElement.no == listFromType[j].no)
				{
					guildGuardianFacilityElement3 = listFromType[j + 1];
				}
			}
		}
		else
		{
			guildGuardianFacilityElement3 = (guildGuardianFacilityElement != null) ? guildGuardianFacilityElement : listFromType[0];
		}
		// A chosen element is dropped when the guild level is below its rank, or when
		// check_skill_lv is positive and the guild skill level is below it. Example: lv 3 against
		// rank 5 drops it, and the bar falls back to the owned element.
		if (guildGuardianFacilityElement3 != null && guildInfo != null)
		{
			GuildInfo value = guildInfo.Value;
			if (value.lv < guildGuardianFacilityElement3.rank)
			{
				guildGuardianFacilityElement3 = null;
			}
			else
			{
				int guildSkillLevel = GuildSkillMenu.GetGuildSkillLevel(guildInfo.Value, guildGuardianFacilityElement3.check_skill_type);
				if (guildGuardianFacilityElement3.check_skill_lv > 0 && guildSkillLevel < guildGuardianFacilityElement3.check_skill_lv)
				{
					guildGuardianFacilityElement3 = null;
				}
			}
		}
		if (guildGuardianFacilityElement3 == null)
		{
			guildGuardianFacilityElement3 = guildGuardianFacilityElement;
		}
		// Only when the guild owns nothing of this type and the first element is gated: the bar
		// keeps that first element with exp 0 but is hidden. It still stays in m_BarList and the
		// focus list.
		if (guildGuardianFacilityElement3 == null)
		{
			bar.SetParameter(listFromType[0], exp_long);
			bar.gameObject.SetActive(false);
		}
		else
		{
			bar.SetParameter(guildGuardianFacilityElement3, exp_long);
		}
	}

	/// <summary>
	/// The first call creates the focus component; the cancel key then moves focus to the close
	/// button instead of closing. Later calls replace its parts with the bars rebuilt by
	/// ReloadInfo.
	/// </summary>
	private void SetFocus()
	{
		if (this.m_FocusCom == null)
		{
			this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.WithCancelKey, base.gameObject);
			this.m_FocusCom.onCancelKeyAction = delegate
			{
				this.m_FocusCom.SelectObject(this.m_CloseButtonLabel.transform.parent.gameObject, false);
			};
		}
		else
		{
			this.m_FocusCom.SetParts(this.GetFocusObjList(), true);
		}
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		// Focus order is every bar, then the close button, then the OK button.
		for (int i = 0; i < this.m_BarList.Count; i++)
		{
			focusObjList.Add(this.m_BarList[i].gameObject);
		}
		focusObjList.Add(this.m_CloseButtonLabel.transform.parent.gameObject);
		focusObjList.Add(this.m_OKButtonLabel.transform.parent.gameObject);
		return focusObjList;
	}

	/// <summary>
	/// True from Awake until Start completes and during each click task.
	/// </summary>
	private bool m_IsClickDisable;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_LeftDescLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private ScrollBarPanel m_BarScrollPanel;

	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	[SerializeField]
	private UILabel m_RightBarNameLabel;

	[SerializeField]
	private UILabel m_RightBarExpLabel;

	[SerializeField]
	private UISprite m_OKButtonSprite;

	[SerializeField]
	private BoxCollider m_OKButtonCol;

	/// <summary>
	/// Server facility records; null until the first ReloadInfo callback sets it.
	/// </summary>
	private FacilityData[] m_FacilityDatas;

	private List<GuildGuardianFacilitiesBar> m_BarList;

	/// <summary>
	/// Currently highlighted bar whose element ClickOkButton passes to the deliver window.
	/// </summary>
	private GuildGuardianFacilitiesBar m_SelectBar;

	private UIFocusableComponent m_FocusCom;
}
