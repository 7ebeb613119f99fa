/*
 * Drives one row of the character-select list. The row's background switches between a selected
 * and an unselected sprite. Its info label changes position and scale depending on whether a
 * character occupies the row. SetInfo fills the row from a deleted-character record, building its
 * text from the character number, level and full job name. NotPlayerInfo clears the name and
 * restores the empty-row layout. BarNo, PlayerNo and BarType are plain storage that callers set
 * and read back to identify the row.
 */
using UnityEngine;

public class CharacterSelectBar : MonoBehaviour
{
	/// <summary>
	/// 背景.
	/// </summary>
	[SerializeField]
	GameObject m_Back;
	/// <summary>
	/// プレイヤー情報のコンテナ
	/// </summary>
	[SerializeField]
	GameObject m_infoInpurLabel;
	/// <summary>
	/// プレイヤー名
	/// </summary>
	[SerializeField]
	UILabel m_nameLabel;
	[SerializeField]
	UISprite m_KeySprite;
	/// <summary>
	/// 再誕印のルート.
	/// </summary>
	[SerializeField]
	GameObject m_reincarnationRoot;
	/// <summary>
	/// 再誕印の数.
	/// </summary>
	[SerializeField]
	UILabel m_reincarnationNumText;

	private Color m_OriginalColor;
	int m_BarNo;		// 場所
	int m_PlayerNo;		// キャラナンバー

	public int BarNo
	{
		get{ return m_BarNo; }
		set{ m_BarNo = value;}
	}
	public int PlayerNo
	{
		get { return m_PlayerNo; }
		set { m_PlayerNo = value; }
	}
	/// <summary>
	/// Setting the text also moves the label to the occupied layout (x -180, y -20, scale 26);
	/// NotPlayerInfo reverts it to x -200, y 0, scale 28.
	/// </summary>
	public string InfoInputLabel
	{
		set 
		{ 
			m_infoInpurLabel.GetComponent<UILabel>().text = value;
			m_infoInpurLabel.transform.SetLocalPosX( -180f );
			m_infoInpurLabel.transform.SetLocalPosY( -20f );
			m_infoInpurLabel.transform.localScale = new Vector3( 26f, 26f, 1f );
		}
	}
	public string NameLabel
	{
		set{ m_nameLabel.text = value;}
	}

	private Color m_SelectColor;
	
	private CharacterSelectWindow.ChrSelectBarType m_BarType;
	public CharacterSelectWindow.ChrSelectBarType BarType
	{
		get{ return m_BarType; }
		set{ m_BarType = value; }
	}

	public UISprite KeySprite { get { return m_KeySprite; } }

	void Awake()
	{
		m_PlayerNo = 0;
		// A semi-transparent green (alpha 80 of 255) that Select uses to tint the background;
		// NotSelect restores white.
		m_SelectColor = new Color32( 84, 255, 0, 80 );

		// The key sprite starts hidden, and only SetCharaExtentionBar turns it on.
		if( m_KeySprite != null )
		{
			m_KeySprite.enabled = false;
		}
	}

	public void Select()
	{
		m_Back.GetComponent<UISlicedSprite>().spriteName = "NIN_backbox_5_2h";
		m_Back.GetComponent<UISlicedSprite>().color = m_SelectColor;
	}
	public void NotSelect()
	{
		m_Back.GetComponent<UISlicedSprite>().spriteName = "NIN_backbox_1";
		m_Back.GetComponent<UISlicedSprite>().color = Color.white;
	}

	public void NotPlayerInfo()
	{
		m_nameLabel.text = string.Empty;
		m_infoInpurLabel.transform.SetLocalPosX( -200f );
		m_infoInpurLabel.transform.SetLocalPosY( 0f );
		m_infoInpurLabel.transform.localScale = new Vector3( 28f, 28f, 1f );
		SetReincarnationNum( 0 );
	}

	public void SetCharaExtentionBar()
	{
		m_KeySprite.enabled = true;
		m_infoInpurLabel.GetComponent<UILabel>().color = Color.yellow;
	}
	/// <summary>
	/// 再誕印の数をセットする.
	/// </summary>
	/// <param name="reincarnationNum"></param>
	public void SetReincarnationNum( int reincarnationNum )
	{
		m_reincarnationRoot.SetActive( false );
	}

	///<summary>キャラクター情報の設定</summary>
	public void SetInfo( ref DeleteChrListResponse.DeleteCharacterInfo deletedCharaInfo )
	{
		//名前
		NameLabel = deletedCharaInfo.name;
		//番号
		PlayerNo = deletedCharaInfo.number;
		//職業
		string job_name = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName( deletedCharaInfo.feature_no );

		SetReincarnationNum( deletedCharaInfo.reincarnationCount );
		
		//番号 レベル 職業
		string char_info_text = string.Format( StringTable.GetStringTable( StringTable.TableData.SelectChar_TitleBar ) , "No." + PlayerNo );

		// The player number is first substituted into the title-bar string-table entry; that
		// result, the level and the job name then fill the format string from Module.gwl.
		InfoInputLabel = string.Format( Module.gwl<string>(1778934098u), char_info_text , deletedCharaInfo.level, job_name );
	}
}
