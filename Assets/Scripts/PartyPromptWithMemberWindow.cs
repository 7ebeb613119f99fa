/*
 * A party prompt window that also lists the party's current members. Create sets up the base
 * prompt and then starts a coroutine. That coroutine fetches the members by party number while a
 * connect dialog is shown, fills the member bar list, writes the "count/max" title and then sets
 * focus. The maximum comes from const data when it is present and otherwise defaults to 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartyPromptWithMemberWindow : FriendPromptExec
{
	[SerializeField]
	private UILabel m_right_title_label;

	[SerializeField]
	private BarListManager m_member_list;

	/// <summary>
	/// This falls back to 6 when the const entry is missing.
	/// </summary>
	private int m_max_member_count = 6;

	public static PartyPromptWithMemberWindow Create(System.Action<GameConstants.WindowResult> res, int in_plNo, string in_name, string in_message, ApplyCheckExec.BarKind in_kind, long party_no)
	{
		PartyPromptWithMemberWindow component = CreateUi(GameConstants.UI_ROOT_PATH, "WindowPrefab/PartyPromptWithMemberWindow").GetComponent<PartyPromptWithMemberWindow>();
		component.Setup(res, in_plNo, in_name, in_message, in_kind);
		component.SetMemberStart(party_no);
		return component;
	}

	protected override void Awake()
	{
		base.Awake();
		// Each button gets a UiComponentControl that points back to this window, so its clicks
		// reach the panel.
		yes_button.AddComponent<UiComponentControl>().panelControll = this;
		no_button.AddComponent<UiComponentControl>().panelControll = this;
		reserve_button.AddComponent<UiComponentControl>().panelControll = this;
		SetBarCommand(m_member_list, new PartyJoinCheckMemberBar.FriendProfileDisplayCommand(this));
		SetLabelText(m_right_title_label, string.Empty);
		// If the entry exists but its first value does not parse, int.TryParse writes 0, so the
		// title would then show a maximum of 0.
		ConstElement constElement = FindConstElement(GlobalResources.GLOBAL_RESOURCES.constData, "ConstData/---DefineParameter---/PARTY_MEMBER_MAX, 6");
		if (constElement != null)
		{
			int.TryParse(constElement.value[0], out m_max_member_count);
		}
	}

	public void SetMemberStart(long party_no)
	{
		StartCoroutineOn(this, SetMemberTask(party_no));
	}

	/// <summary>
	/// The connect dialog covers only the request. The member arrays are filled only inside the
	/// callback. If the callback is never invoked, member_count stays 0 and the list ends up empty.
	/// </summary>
	public IEnumerator SetMemberTask(long party_no)
	{
		PartyInfoFromPartyNoResponse.MemberInfo[] member_infos = null;
		int member_count = 0;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetPartyMemberInfoFromPartyNo(delegate(ServerApiResult result, List<PartyInfoFromPartyNoResponse.MemberInfo> member_list)
		{
			member_infos = member_list.ToArray();
			member_count = member_list.Count;
		}, party_no);
		CommonUtilBase.DeleteConnectDialog();
		PartyJoinCheckMemberBar.BarMetaData[] meta_datas = new PartyJoinCheckMemberBar.BarMetaData[member_count];
		for (int i = 0; i < member_count; i++)
		{
			meta_datas[i] = new PartyJoinCheckMemberBar.BarMetaData(member_infos[i].GetPartyMemberInfo());
		}
		m_member_list.meta_datas = meta_datas;
		// With 3 members and a maximum of 6, the PARTY_MEMBER_COUNT format receives {0} = 3 and
		// {1} = 6.
		m_right_title_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PARTY_MEMBER_COUNT), meta_datas.Length, m_max_member_count);
		SetFocus();
	}

	/// <summary>
	/// The three buttons come first, followed by the focus objects of the member bars.
	/// </summary>
	public override List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>(new GameObject[]
		{
			yes_button,
			no_button,
			reserve_button
		});
		focusObjs.AddRange(GetFocusObjects(m_member_list));
		return focusObjs;
	}

	internal static GameObject CreateUi(string a, string b)
	{
		return CommonApiBase.CreateUi(a, b);
	}

	internal static void SetBarCommand(BarListManager a, IBarCommand b)
	{
		a.bar_command = b;
	}

	internal static void SetLabelText(UILabel a, string b)
	{
		a.text = b;
	}

	internal static ConstElement FindConstElement(ConstData a, string b)
	{
		return a.Find(b);
	}

	internal static Coroutine StartCoroutineOn(MonoBehaviour a, IEnumerator b)
	{
		return a.StartCoroutine(b);
	}

	internal static GameObject[] GetFocusObjects(BarListManager a)
	{
		return a.GetFocusObjects();
	}
}
