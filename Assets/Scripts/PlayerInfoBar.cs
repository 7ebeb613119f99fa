/*
 * Shows one player's name, level and short job name, and on click passes itself to a receiver
 * object by SendMessage, using the stored method name. Two overloads take a character profile or
 * PvP team member data. Each looks up the job's short name, keeps its source record, and hands off
 * to the basic overload.
 */
using UnityEngine;

public class PlayerInfoBar : MonoBehaviour {
	[SerializeField] private UILabel NameLabel;
	[SerializeField] private UILabel LevelLabel;
	[SerializeField] private UILabel JobLabel;
	[SerializeField] private UILabel LevelTextLabel;

	public GetCharacterProfileRespons.CharacterProfileInfo? Profile {
		get { return profile; }
	}

	public OfficialPvPteamMemberData? MemberData {
		get { return memberData; }
	}

	GameObject eventReceiver = null;

	string callWhenSelected;

	int player_no;

	/// <summary>
	/// Each field is set only by its own overload, and the other keeps its earlier value, so both
	/// can be non-null if the bar is reused.
	/// </summary>
	private GetCharacterProfileRespons.CharacterProfileInfo? profile = null;
	private OfficialPvPteamMemberData? memberData = null;

	readonly Color32 MY_INFO_COLOR = new Color32(0, 255, 0, 255);

	public void SetMyInfoColor() {
		NameLabel.color = MY_INFO_COLOR;
		LevelLabel.color = MY_INFO_COLOR;
		LevelTextLabel.color = MY_INFO_COLOR;
		JobLabel.color = MY_INFO_COLOR;
	}

	public void SetInfo(
		GameObject in_eventReceiver,
		string callName,
		string name,
		int lv,
		string job_name,
		int	in_player_no,
		float in_windowHalfSize
	) {
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		player_no = in_player_no;
		
		NameLabel.text = name;
		// Only the number goes here. LevelTextLabel's text is never set and is only recolored by
		// SetMyInfoColor.
		LevelLabel.text = lv.ToString();
		JobLabel.text = job_name;
	}

	public void SetInfo(
		GameObject in_eventReceiver,
		string callName,
		GetCharacterProfileRespons.CharacterProfileInfo prof,
		float in_windowHalfSize
	) {
		string job_name = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(prof.job_no);

		profile = prof;

		SetInfo(in_eventReceiver, callName, prof.character_name, prof.level, job_name, prof.character_no, in_windowHalfSize);
	}

	public void SetInfo(
		GameObject in_eventReceiver, 
		string callName, 
		OfficialPvPteamMemberData data,
		float in_windowHalfSize
	) {
		// Member data passes featureNo to the same short-name lookup that profiles feed with
		// job_no.
		string job_name = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(data.featureNo);

		memberData = data;

		SetInfo(in_eventReceiver, callName, data.charName, data.level, job_name, data.char_no, in_windowHalfSize);
	}
	void OnClick(){
		// Nothing is sent until SetInfo has supplied a receiver, and DontRequireReceiver avoids an
		// error when it has no method of that name.
		if(eventReceiver != null){
			if(callWhenSelected != string.Empty){
				eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
