/*
 * Shows one entry of the member list. Assigning element fills the name, level and job labels, or
 * blanks them when character_no is not positive. OnClick passes the current element to the onClick
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenseJoinMemberBar : MonoBehaviour
{
	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private UILabel _levelLabel;
	[SerializeField]
	private UILabel _jobNameLabel;

	private UILabel nameLabel
	{
		get { return _nameLabel; }
	}
	private UILabel levelLabel
	{
		get { return _levelLabel; }
	}
	private UILabel jobNameLabel
	{
		get { return _jobNameLabel; }
	}

	private PvpRoomPalyerInfo _element;
	public PvpRoomPalyerInfo element
	{
		get { return _element; }
		set {
			_element = value;
			// A character_no of 0 or less is treated as no player, so all three labels are
			// cleared.
			if (_element.character_no > 0) {
				var jobData = GlobalResources.GLOBAL_RESOURCES.jobData;
				var job = jobData.FindByJobID(_element.feature_no);

				nameLabel.text = _element.name;
				levelLabel.text = StringTable.GetStringTable(StringTable.TableData.PVP_RESULT_DETAIL_HEAD_LV3qrbdtm0oj) + _element.base_lv;
				// Uses an empty job name when the lookup by feature_no finds no job.
				jobNameLabel.text = job != null ? job.shortname : string.Empty;
			} else {
				nameLabel.text = string.Empty;
				levelLabel.text = string.Empty;
				jobNameLabel.text = string.Empty;
			}
		}
	}

	private DefenseJoinWindow.MemberBarClickEvent _onClick = new DefenseJoinWindow.MemberBarClickEvent();
	public DefenseJoinWindow.MemberBarClickEvent onClick
	{
		get { return _onClick; }
	}

	private void OnClick()
	{
		onClick.Invoke(element);
	}
}
