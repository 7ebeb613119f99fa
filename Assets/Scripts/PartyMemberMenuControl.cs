/*
 * Builds a popup list of party members and reacts to clicks on it. On Start it turns on one of
 * four MemberPop children per member, hides the rest, and maps each shown popup object to its
 * member info. When the clicked member is the local main player, a click opens a confirmation
 * dialog whose No button starts a party rejection coroutine. When the clicked member is someone
 * else, the click starts a party communication UI with that member. The invite button closes the
 * popup.
 */
using UnityEngine;

public class PartyMemberMenuControl : UiPanelControl
{

    /** マウスオーバー/アウトの数値変更用のターゲットPC */
    public GameObject targetPc = null;

    /// <summary>
    /// Keyed by the MemberPop objects themselves, so OnChildClick can resolve a clicked object
    /// straight to its member.
    /// </summary>
    CompactDictionary<GameObject, PartyMemberInfo> memberInfoMap = new CompactDictionary<GameObject, PartyMemberInfo>();

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        GenericDictionaryExtention.Clear<GameObject, PartyMemberInfo>( memberInfoMap );
        PartyManager partyMane = CommonUtilBase.FindUnityComponent<PartyManager>();
        GameObject memberPop;

        bool hasMember;
        PartyMemberInfo info;

        for ( int i = 0; i < 4; i++ )
        {
            memberPop = gameObject.transform.Find( "MemberPop" + i ).gameObject;

            // For example, with 3 members, MemberPop0 to MemberPop2 are shown and mapped, while
            // MemberPop3 is hidden and left out of the map.
            if ( i < partyMane.memberInfoS.Length )
            {
                hasMember = true;
            }
            else
            {
                hasMember = false;
            }

            //見えなくする
            CommonUtilBase.SetActiveRecursively( memberPop, hasMember );

            if ( hasMember )
            {
                info = partyMane.memberInfoS[i];

                //名前.
                memberPop.GetComponentInChildren<UILabel>().text = info.name;

                GenericDictionaryExtention.Add<GameObject, PartyMemberInfo>( memberInfoMap, memberPop, info );
            }
        }
    }

    /// <summary>
    /// ChildClick
    /// </summary>
    public override void OnChildClick( GameObject component )
    {

        string compName = component.name;

        if ( compName == null )
        {
            return;
        }

        if ( compName == "InviteBtn" )
        {
            DestroyImmediate( gameObject, true );
        }
        else
        {
            // Any clicked name other than InviteBtn is treated as a member popup and resolved
            // through the map filled in Start.
            var info = memberInfoMap[component];

            // Compares against the main player that NetManager holds at click time, not a value
            // cached in Start.
            if ( info.playerNo == CommonUtilBase.FindUnityComponent<NetManager>().mainPlayer.playerNo )
            {
                string messageId = "MSG_PARTY_TARGET";

                CommonApiBase
                    .CreateGeneralUi
                        ( ( dialogObj, clickedObj ) =>
                            {
                                if ( clickedObj.name == "YesBtn" )
                                {
                                    // Yes only closes the dialog and makes no party call.
                                    DestroyImmediate( dialogObj, true );
                                }
                                else if ( clickedObj.name == "NoBtn" )
                                {
                                    //パーティー申請を断る.
                                    CommonUtilBase.StartCoroutine( CommonApi.PartyRejectTask( info.playerNo, info.name ) );

                                    // The lambda captures info, so the coroutine receives the
                                    // clicked member's number and name; the dialog is closed after
                                    // the coroutine starts.
                                    DestroyImmediate( dialogObj, true );
                                }

                            }
                        , messageId );
            }
            else
            {
                //グループチャット開始.
                CommonApi.PartyComminicationUiStart( info.playerNo, info.name , SeatNo.SEAT_JANOME );
            }
        }
	}
}
