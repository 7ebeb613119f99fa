/*
 * Row for a recruiting team: SetInfo shows the leader name and member count, and a click sends the
 * stored team data to the receiver by the given method name.
 */
using UnityEngine;

public class OfficialPvRecruitingBar : MonoBehaviour {
  [SerializeField] UILabel NameLabel = null;
  [SerializeField] UILabel NumberLabel = null;
  GameObject eventReceiver = null;
  string callWhenSelected = null;
  UIPanel m_panel = null;
  Transform parent = null;
  int player_no = 0;
  OfficialPvpTeamdata recruitTeamData;

  public void SetInfo(GameObject in_eventReceiver, string callName, OfficialPvpTeamdata data, int numMax , float in_windowHalfSize) {
    eventReceiver = in_eventReceiver;
    callWhenSelected = callName;
    recruitTeamData = data;

    NameLabel.text = data.leader_name;
    // Count reads current over max, e.g. 3 members with numMax 4 shows "3/4".
    NumberLabel.text  = data.member_num + "/" + numMax;
  }

  void OnClick() {
    if (eventReceiver != null && callWhenSelected != string.Empty) {
      eventReceiver.SendMessage(callWhenSelected, recruitTeamData, SendMessageOptions.DontRequireReceiver);
    }
  }
}
