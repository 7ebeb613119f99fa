/*
 * A list row showing one recruitment's comment and leader name, plus a key icon when a password is
 * set.
 */
using UnityEngine;

public class PartyRecruitingBar : MonoBehaviour {
	[SerializeField] private UILabel	m_CommentLabel;//コメント
	[SerializeField] private UILabel	m_LeaderNameLabel;//リーダー名
	[SerializeField] private UISprite	m_KeySprite;//鍵
	public PartyAcceptInfo AcceptInfo{ 
		get{ return m_AcceptInfo; }
		set{
			m_AcceptInfo = value;
			m_CommentLabel.text = m_AcceptInfo.comment;
			// A positive channel number appends a formatted channel note from the system string
			// table to the comment.
			if( m_AcceptInfo.channel_no > 0 ){
				m_CommentLabel.text = m_CommentLabel.text + string.Format ( StringTable.GetString ( StringTable.ID.SYSTEM , 2158303746u ) , m_AcceptInfo.channel_no );
			}
			m_LeaderNameLabel.text = m_AcceptInfo.leader_name;
			m_KeySprite.enabled = ( m_AcceptInfo.password != string.Empty );
		}
	}
	PartyAcceptInfo m_AcceptInfo;

	void Awake(){
		m_KeySprite.enabled = false;
	}
}
