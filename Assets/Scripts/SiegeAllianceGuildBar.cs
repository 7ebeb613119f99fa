/*
 * Shows one guild's name and count in a list row and switches the row background between a
 * selected and an unselected look. The first two SetInfo overloads also store the guild number,
 * which BackColorCheck later compares with a chosen number.
 */
using UnityEngine;

public class SiegeAllianceGuildBar : MonoBehaviour
{
	#region 연맹신청 - 지표요새 관련 UI
	#region INSPECTOR

	//길드이름 
	[SerializeField]
	private UILabel m_NameLabel;

	//길드원수 
	[SerializeField]
	private UILabel m_MemberNumLabel;

	//백그라운드 색변경
	[SerializeField]
	private UISlicedSprite m_Background;

	#endregion


	#region Members
	/// <summary>
	/// BackColorCheck treats zero or below as no guild.
	/// </summary>
	private int m_GuildNo;
    #endregion


    public int GuildNo
	{
		get { return m_GuildNo; }
		set { m_GuildNo = value; }
	}

	public string MemberNum
	{
		set { m_MemberNumLabel.text = value; }
	}

	/// <summary>
	/// Only the name label moves; pos is local to its parent.
	/// </summary>
	public void SetPivotAndPos( UIWidget.Pivot pivot, Vector3 pos )
	{
		m_NameLabel.pivot = pivot;

		m_NameLabel.transform.localPosition = pos;
	}

	public void SetInfo( AllianceData data )
	{
		m_NameLabel.text = data.guild_name;
		m_MemberNumLabel.text = data.alliance_cnt.ToString();

		m_GuildNo = data.guild_no;
	}

	public void SetInfo( GuildInfo info, int num )
	{
		m_NameLabel.text = info.name;
		m_MemberNumLabel.text = num.ToString();

		m_GuildNo = info.guild_no;
	}

	/// <summary>
	/// Empties the count label and keeps the previously stored guild number.
	/// </summary>
	public void SetInfo( string name )
	{
		m_NameLabel.text = name;
		m_MemberNumLabel.text = string.Empty;
	}

	private readonly string NON_SELECT_SPRITE = "slot_window_title_bar";
	private readonly string SELECT_SPRITE = "blue_x";
	private readonly Color32 NON_SELECT_COLOR = new Color32( 255, 255, 255, 255 );
	private readonly Color32 SELECT_COLOR = new Color32( 84, 255, 0, 80 );


	//선택했으면 배경 바꾸기
	public void BackColorCheck( int guild_no )
	{
		//-1 인경우
		if( m_GuildNo <= 0 )
		{
			// The sprite check skips reassigning when the look is already right.
			if( m_Background.spriteName != NON_SELECT_SPRITE )
			{
				m_Background.spriteName = NON_SELECT_SPRITE;
				m_Background.color = NON_SELECT_COLOR;
			}
		}
		else if( m_GuildNo != guild_no )
		{
			if( m_Background.spriteName != NON_SELECT_SPRITE )
			{
				m_Background.spriteName = NON_SELECT_SPRITE;
				m_Background.color = NON_SELECT_COLOR;
			}
		}
		else
		{
			// Example: stored 12 with guild_no 12 selects; 12 with 7, or 0 with 0, stays
			// unselected.
			if( m_Background.spriteName != SELECT_SPRITE )
			{
				m_Background.spriteName = SELECT_SPRITE;
				m_Background.color = SELECT_COLOR;
			}
		}
	}

	/// <summary>
	/// Applies a look without comparing guild numbers.
	/// </summary>
	public void ChangeColor( bool isSelect )
	{
		if( isSelect )
		{
			m_Background.spriteName = "blue_x";
			m_Background.color = new Color32( 84, 255, 0, 80 );
		}
		else
		{
			m_Background.spriteName = "slot_window_title_bar";
			m_Background.color = new Color32( 255, 255, 255, 255 );
		}
	}
	#endregion
}
