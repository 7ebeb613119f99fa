/*
 * Fills one row of a mail list from a MailInfo. Assigning MailInfo sets the sender and subject
 * labels and picks up to two icons from the mail group and flags. NotExist instead shows a no-data
 * label, clears the icons and turns the collider off. SetInfo is the entry point that assigns the
 * info.
 */
using UnityEngine;

public class MailListBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_SubjectLabel;

	[SerializeField]
	private UISprite m_Icon1Sprite;

	[SerializeField]
	private UISprite m_Icon2Sprite;

	[SerializeField]
	private Collider m_Collider;

	private MailInfo m_MailInfo;
	/// <summary>
	/// Setting a value rebuilds the whole row; the value must not be null, since its fields are
	/// read right away.
	/// </summary>
	public MailInfo MailInfo 
	{
		get {return m_MailInfo;}
		set 
		{
			m_MailInfo = value;

			m_Collider.enabled = true;

			m_SubjectLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_PRESENTNAME_TITLE)+ m_MailInfo.title;

			// Sent and system mail can show a failed or conserve icon but never the second icon;
			// every other group shows read state and attachments.
			if(m_MailInfo.group == MailGroup.SEND || m_MailInfo.group == MailGroup.SYSTEM){
				if(m_MailInfo.group == MailGroup.SEND){
					m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_NAME)+m_MailInfo.player_name;
				}
				else{
					m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_NAME)+StringTable.GetStringTable(StringTable.TableData.MAIL_SYSTEM_SENDER_NAME);
				}

				// Failed wins over conserve when both are set.
				if (m_MailInfo.is_failed)
				{
					m_Icon1Sprite.enabled = true;
					m_Icon1Sprite.spriteName = "im_ansatsucity_mail_icon";
				}
				else if(m_MailInfo.is_conserve){
					m_Icon1Sprite.enabled = true;
					m_Icon1Sprite.spriteName = "im_save";
				}
				else{
					m_Icon1Sprite.enabled = false;
				}

				m_Icon2Sprite.enabled = false;
			}
			else{
				m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.SOZAI_TITLE_NO)+m_MailInfo.player_name;

				// Unread takes precedence over protected, so an unread protected mail shows only
				// the unread icon.
				if(!m_MailInfo.is_already_read){
					m_Icon1Sprite.enabled = true;
					m_Icon1Sprite.spriteName = "Oc_mil_read";
				}
				else if (m_MailInfo.protected_flg)
				{
					m_Icon1Sprite.enabled = true;
					m_Icon1Sprite.spriteName = "im_assist_mail_icon";
				}
				else{
					m_Icon1Sprite.enabled = false;
				}

				// Both item number and count must be positive; for example, item 5 with count 0
				// shows no second icon.
				if(m_MailInfo.appended_item_no > 0 && m_MailInfo.appended_item_count > 0){
					m_Icon2Sprite.enabled = true;
					m_Icon2Sprite.spriteName = "im_present_mail_icon";
				}
				else{
					m_Icon2Sprite.enabled = false;
				}
			}
		}
	}


	public void SetInfo(GameObject in_eventReceiver, string callName, MailInfo info)
	{
		this.MailInfo = info;
		 m_Collider.enabled = true;
	}


	public void NotExist()
	{
		m_NameLabel.text =StringTable.GetStringTable(StringTable.TableData.MAIL_NODATA);
		
		m_SubjectLabel.text =string.Empty;

		// Turning the collider off keeps the empty row from taking hits.
		m_Collider.enabled = false;
		
		m_Icon1Sprite.enabled = false;
		m_Icon2Sprite.enabled = false;
	}
}
