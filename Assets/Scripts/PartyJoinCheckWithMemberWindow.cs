/*
 * Shows a party-join confirmation window that also lists the party's current members. Create
 * builds the UI object and hands the result callback and accept info to SetInfo, which runs the
 * base setup and then starts a coroutine that fetches the members by party number behind a connect
 * dialog. When the fetch finishes, each member becomes bar metadata for the member list. The right
 * title then shows the member count against the maximum, and focus is rebuilt. Awake wires the
 * buttons to this panel and reads the maximum member count from constant data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PartyJoinCheckWithMemberWindow : PartyJoinCheckWindow
{
    [SerializeField]
    private UILabel           m_right_title_label;
    [SerializeField]
    private BarListManager    m_member_list;
    /// <summary>
    /// Default maximum, kept only when no MAX_MEMBER_COUNT constant is found.
    /// </summary>
    private int m_max_member_count = 6;

    public static PartyJoinCheckWithMemberWindow Create(System.Action<bool> res, PartyAcceptInfo info)
    {
        var win = CommonApi.CreateUi(HelgaUI.desire_name, HelgaUI.party_join_check_with_member).GetComponent<PartyJoinCheckWithMemberWindow>();
        win.SetInfo(res, info);
        return win;
    }

    protected override void Awake()
    {
        base.Awake();
        join_button.AddComponent<UiComponentControl>().panelControll = this;
        back_button.AddComponent<UiComponentControl>().panelControll = this;
        password_input_button.AddComponent<UiComponentControl>().panelControll = this;
        m_member_list.bar_command    = new PartyJoinCheckMemberBar.FriendProfileDisplayCommand(this);
        // Left blank until the member fetch fills in the count text.
        m_right_title_label.text = "";

        ConstElement max_member_count = GlobalResources.GLOBAL_RESOURCES.constData.Find("MAX_MEMBER_COUNT");
        if(max_member_count != null)
        {
            // If the constant exists but its first value does not parse, TryParse writes 0 here
            // and replaces the default of 6.
            int.TryParse(max_member_count.value[0], out m_max_member_count);
        }
    }

    protected override void SetInfo(System.Action<bool> res, PartyAcceptInfo info)
    {
        base.SetInfo(res, info);
        StartCoroutine(SetPartyMemberInfoTask(info.party_no));
    }

    /// <summary>
    /// メンバー情報を設定する
    /// </summary>
    public System.Collections.IEnumerator SetPartyMemberInfoTask(long party_no)
    {
        CommonUtil.CreateConnectDialog();
        PartyInfoFromPartyNoResponse.MemberInfo[] member_infos = null;
        // Both locals are set only inside the callback, so if it never runs the list is built
        // empty and the title reports 0 members.
        int member_count = 0;
        yield return CommonApi.GetPartyMemberInfoFromPartyNo(
            (result, member_list) =>
            {
                member_infos = member_list.ToArray();
                member_count = member_list.Count;
            },
            party_no
        );
        CommonUtil.DeleteConnectDialog();

        var party_member_info = new PartyJoinCheckMemberBar.BarMetaData[member_count];
        for(int i = 0;i < member_count;++i)
        {
            party_member_info[i] = new PartyJoinCheckMemberBar.BarMetaData(member_infos[i].GetPartyMemberInfo());
        }
        m_member_list.meta_datas = party_member_info;
        // The first format argument is the number of bars and the second is the maximum, so 3
        // members with the default gives 3 and 6.
        m_right_title_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.e_party_member_count), party_member_info.Length, m_max_member_count);
        // Runs after meta_datas is assigned so that the focus list can include the new member
        // bars.
        SetFocus();
    }

    protected override GameObject[] GetFocusObjects()
    {
        System.Collections.Generic.List<GameObject> lstFocusObj = new System.Collections.Generic.List<GameObject>(
            new GameObject[]
            {
                    join_button.gameObject,
                    back_button.gameObject,
            }
        );
        // Focus order is join, then back, then the member bars; the password input button is not
        // included.
        lstFocusObj.AddRange(m_member_list.GetFocusObjects());
        return lstFocusObj.ToArray();
    }
}
