/*
 * Fills one row of a party member list and reports clicks on it. SetInfo stores the receiver
 * object, message name and optional member info, then fills the labels or shows a no-data
 * placeholder. The local player's own row is tinted green and its collider is disabled, while
 * other rows and empty rows stay white and keep their collider enabled. OnClick sends the stored
 * message name to the receiver, passing the member info when there is one and no argument
 * otherwise.
 */
using UnityEngine;

public class PartyMemberInfoBar : MonoBehaviour
{
	[SerializeField]
	private UILabel NameLabel;
	[SerializeField]
	private UILabel LevelLabel;
	[SerializeField]
	private UILabel JobLabel;
	[SerializeField]
	private UILabel LoginLabel;

	[SerializeField]
	private UILabel  LevelTextLabel;

	[SerializeField]
	private UISprite LeaderMarkSprite;

	private PartyMemberInfo? MemberInfo;
	private GameObject eventReceiver;
	private string callWhenSelected;
    /// <summary>
    /// Opaque pure green, used only for the local player's own row.
    /// </summary>
    private readonly Color32 MY_INFO_COLOR = new Color32(0, 255, 0, 255);

    public void SetInfo(GameObject in_eventReceiver, string callName, PartyMemberInfo? in_memberInfo, bool isLeader)
    {
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		MemberInfo = in_memberInfo;

		LeaderMarkSprite.enabled = isLeader;

		if (MemberInfo.HasValue)
		{
			//プレイヤー
			{
				NameLabel.enabled = true;
				LevelLabel.enabled = true;
				JobLabel.enabled = true;
				LoginLabel.enabled = true;
				LevelTextLabel.enabled = true;
				NameLabel.text = MemberInfo.Value.name;
				LevelLabel.text = MemberInfo.Value.lv.ToString();
				JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(MemberInfo.Value.jobNo);
			}


			//オンライン状態
			{
				if (MemberInfo.Value.logined)
				{
					//オンライン
					LoginLabel.text = "Channel : " + MemberInfo.Value.login_channel;
				}
				else
				{
					//オフライン
					LoginLabel.text = StringTable.GetStringTable(StringTable.TableData.e_not_logged_in);// 未ログイン
				}
			}

			PartyMemberInfo memberInfo = MemberInfo.Value;

			// The row counts as the local player's when its playerNo matches the field player's.
			if(memberInfo.playerNo == PlayerController.inst.fieldPlayer.playerNo)
            {
				SetColor(MY_INFO_COLOR);
				// Without an enabled collider the row cannot be clicked, so its OnClick message is
				// not sent.
				GetComponent<Collider>().enabled = false;
			}
			else
			{
				SetColor(Color.white);
				GetComponent<Collider>().enabled = true;
			}
		}
        else
		{
			// An empty slot stays clickable, so the receiver gets the message with no member
			// argument.
			SetColor(Color.white);
			GetComponent<Collider>().enabled = true;

			NameLabel.enabled = true;
			NameLabel.text = StringTable.GetStringTable(StringTable.TableData.e_no_data);//no-data

			LevelLabel.enabled = false;
			JobLabel.enabled = false;
			LoginLabel.enabled = false;
			LevelTextLabel.enabled = false;
        }
    }

    private void OnClick()
    {
		if (MemberInfo.HasValue)
		{
		    // DontRequireReceiver means nothing is raised if the receiver has no method with this
		    // name.
		    eventReceiver.SendMessage(callWhenSelected, MemberInfo.Value, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
		    eventReceiver.SendMessage(callWhenSelected, SendMessageOptions.DontRequireReceiver);
		}
    }

	/// <summary>
	/// Colors all five labels, including any that are currently disabled.
	/// </summary>
	private void SetColor(Color32 color)
	{
        NameLabel.color = color;
        LevelLabel.color = color;
        JobLabel.color = color;
        LoginLabel.color = color;
        LevelTextLabel.color = color;
    }
}
