/*
 * Drives one row of the challenge dungeon menu, which shows a dungeon, a PvP room or a category
 * header. Setting DungeonInfo or RoomInfo fills the name, DP and tag sprite, and resets the colour
 * to white. SetCategoryTag chooses the tag sprite, and whether it found one decides if the routine
 * campaign prefix appears. UpdateRemainingTime fills the time label only for rows set through
 * DungeonInfo. Clicks reach the receiver registered with SetEventReceiver only while the row is
 * not grayed out.
 */
using System;
using UnityEngine;

public class ChallengeDungeonMenuBar : ScrollBarBase {
    #region SERIALIZE

    [SerializeField]
    UISprite m_tagSprite;
    [SerializeField]
    UILabel  m_DPLabel;
    [SerializeField]
    UILabel  m_TimeLabel;
    #endregion SERIALIZE

    PvpRoomInfo		m_RoomInfo;
	ChallengeDungeonElement m_ChalleDunInfo;
	/// <summary>
	/// Target for SendMessage in OnClick, and the name of the method it calls, both set by
	/// SetEventReceiver.
	/// </summary>
	GameObject		m_EventReceiver;
	string			m_CallWhenSelected;

	public RoutineCampaignElement campaignElement { get; private set; }

	ChallengeDungeonElement.Category m_category;
	public ChallengeDungeonElement.Category Category => m_category;

	public ChallengeDungeonElement DungeonInfo {
		get { return m_ChalleDunInfo; }
		set {
			m_ChalleDunInfo = value;

			campaignElement = RoutineCampaignUtil.FindActiveCampaign( value );

			// A category that has a tag sprite gets the campaign prefix even when no campaign is
			// active.
			var isCampaignCategory = SetCategoryTag( value.category );

			var campaignText = campaignElement != null || isCampaignCategory
				? RoutineCampaignUtil.routineCampaignTextLine
				: string.Empty;
			NameLabel.text = campaignText + value.dungeon_name;
			m_DPLabel.text = $"DP{RoutineCampaignUtil.GetDPValue( value.use_dp, campaignElement )}x";
			m_TimeLabel.text = string.Empty;
			NameLabel.color = Color.white;
		}
	}
	
	
	public PvpRoomInfo	RoomInfo
	{
		get { return m_RoomInfo; }
		set {
			// The room refers to its dungeon by mission_no, and name, category and DP cost come
			// from that entry.
			var module = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find( value.mission_no );

			// A campaign_id of zero or less means the room has no campaign, so the DP value is
			// computed with null.
			campaignElement = value.campaign_id > 0
				? GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find( value.campaign_id )
				: null;

			m_RoomInfo = value;

			var isCampaignCategory = SetCategoryTag( module.category );
			var categoryStr = campaignElement != null || isCampaignCategory
				? RoutineCampaignUtil.routineCampaignTextLine
				: string.Empty;

			// The room name comes from the room's comment and is followed by the join count, for
			// example 2/4 when two of four places are taken.
			NameLabel.text = $"{categoryStr}{module.dungeon_name}{ChallengeDungeonMenuManager.inst.GetRoomName( value.comment )}{value.current_join}/{value.maximum_join}";
			m_DPLabel.text = $"DP{RoutineCampaignUtil.GetDPValue( module.use_dp, campaignElement )}x";
			m_TimeLabel.text = string.Empty;
			NameLabel.color = Color.white;
		}
	}

	public void BarInfoReset()
	{
		// Also clears m_ChalleDunInfo, so later calls to UpdateRemainingTime leave the time label
		// empty; the name text and tag sprite stay as they were.
		m_RoomInfo = new PvpRoomInfo ();
		m_RoomInfo.room_uid = 0;

		m_DPLabel.text = string.Empty;
		m_TimeLabel.text = string.Empty;

		m_ChalleDunInfo = null;

		NameLabel.color = Color.white;
	}

	public void SetNoneBar( string str )
	{
		NameLabel.text = str;
		m_tagSprite.enabled = false;
		m_DPLabel.text = string.Empty;
		m_TimeLabel.text = string.Empty;
	}

	/// <summary>
	/// OnClick checks for this gray colour, so a grayed row stops sending clicks until a setter or
	/// reset makes it white again.
	/// </summary>
	public void GrayOut()
	{
		NameLabel.color = Color.gray;
	}

	/// <summary>
	/// Turns the row into a category header with no DP or time text, and stores the category for
	/// the Category property.
	/// </summary>
	public void SetCategoryBar(ChallengeDungeonElement.Category tag, bool isCampaign)
	{
		NameLabel.text = ( isCampaign ? RoutineCampaignUtil.routineCampaignTextLine : string.Empty ) + ChallengeDungeonMenuManager.inst.GetCategoryDispMessage(tag)+StringTable.GetStringTable(StringTable.TableData.CLASSIFICATION_WORD);
		m_tagSprite.enabled = false;
		m_TimeLabel.text = string.Empty;
		NameLabel.color = Color.white;
		m_DPLabel.text = string.Empty;
		m_category = tag;
	}

	public void SetEventReceiver( GameObject in_receiver, string in_methodName )
	{
		m_EventReceiver = in_receiver;
		m_CallWhenSelected = in_methodName;
	}

	void OnClick()
	{
		if (m_EventReceiver != null && m_CallWhenSelected != string.Empty && NameLabel.color != Color.gray)
		   m_EventReceiver.SendMessage (m_CallWhenSelected, this, SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateRemainingTime(DateTime NowTime )
	{
		m_TimeLabel.text = string.Empty;

		if (m_ChalleDunInfo == null)
			return;

		DateTime EndTime = new DateTime ();

		// With end_time_hm present, end_time holds only the date and gets the time plus ".000"
		// appended. Otherwise end_time must already include the time and gets ".999", which counts
		// to the end of that second.
		if (!string.IsNullOrEmpty (m_ChalleDunInfo.end_time)) {
			string timeOfDay = string.IsNullOrEmpty (m_ChalleDunInfo.end_time_hm) ? ".999" : " " + m_ChalleDunInfo.end_time_hm + ".000";
			EndTime = DateTime.ParseExact (m_ChalleDunInfo.end_time + timeOfDay, "yyyy/MM/dd HH:mm:ss.fff", null);
		}
		else if (!string.IsNullOrEmpty (m_ChalleDunInfo.end_time_hm)) {
			string strFormat = "{0}/{1:D2}/{2:D2} {3}";
			string EndStr = string.Format (strFormat, NowTime.Year, NowTime.Month, NowTime.Day, m_ChalleDunInfo.end_time_hm);
			EndTime = DateTime.ParseExact (EndStr, "yyyy/MM/dd HH:mm:ss", null);
		}
		else {
			return;
		}
		

		TimeSpan remainTime = EndTime - NowTime;
		if (remainTime.Days > 20) {
			m_TimeLabel.text = string.Empty;
			return;
		}

		string remainText = string.Empty;
		// Only the largest unit is shown: 1 day 5 hours gives the day text with 1, 3 hours 20
		// minutes gives 3 hours, and 45 minutes gives 45.
		if (remainTime.Days >= 1) {
			remainText = string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REMAINING), remainTime.Days);
		}
		else if (remainTime.Hours >= 1) {
			remainText = string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REMAINING_HOUR), remainTime.Hours);
		}
		else {
			remainText = string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REMAINING_MINUTES), remainTime.Minutes);
		}
		m_TimeLabel.text = remainText;
	}

	public bool SetCategoryTag( ChallengeDungeonElement.Category tag )
	{
		// Categories with enum value 4 or higher take their sprite from the second atlas.
		m_tagSprite.atlas = ( (int)tag >= 4 )
			? AtlasResources.inst.main_atlas2
			: AtlasResources.inst.main_atlas1;


		switch ( tag )
		{
			case ChallengeDungeonElement.Category.ADVENTURE :
				m_tagSprite.spriteName = "btn_adventure";
				break;
			case ChallengeDungeonElement.Category.INVADE :
				m_tagSprite.spriteName = "btn_invade";
				break;
		    case ChallengeDungeonElement.Category.GUILD :
		        m_tagSprite.spriteName = "GuildTag";
		        break;
			case ChallengeDungeonElement.Category.TOWER :
				m_tagSprite.spriteName = "btn_tower";
				break;
			case ChallengeDungeonElement.Category.FREE_MATCH :
				m_tagSprite.spriteName = "btn_Quick";
				break;
			case ChallengeDungeonElement.Category.BINGO:
				m_tagSprite.spriteName = "BingoLogo";
				break;
			// Categories without a sprite hide the tag and return false, which also leaves out the
			// campaign prefix in the setters.
			default:
				m_tagSprite.enabled = false;
				return false;
		}

		m_tagSprite.enabled = true;
		return true;
	}
}
