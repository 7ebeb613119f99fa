/*
 * Fills one tech battle room row from the room info and mission element it keeps. SetInfo shows
 * only a fixed course text when either value is missing, and the category and member labels
 * otherwise. SetTextAsRoomDetailBar reuses the category label as centred free text.
 */
using UnityEngine;

public class TechBattleRoomBar : MonoBehaviour
{
	[SerializeField] private UILabel CourseLabel;
	[SerializeField] private UILabel CategoryLabel;
	[SerializeField] private UILabel MemberLabel;
	private PvpRoomInfo? myRoomInfo = null;
	private TechnicalBattleElement missionEle = null;

	public PvpRoomInfo? RoomInfo { get { return myRoomInfo; } }

	#region Functions

	public void SetInfo(PvpRoomInfo? in_roomInfo, TechnicalBattleElement ele)
	{
		myRoomInfo = in_roomInfo;
		missionEle = ele;

		//ステージモード
		if (!myRoomInfo.HasValue || missionEle == null)
		{
			CourseLabel.lineWidth = 480;
			CourseLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_ROOMBAR_CATEGORY);
			CategoryLabel.enabled = false;
			MemberLabel.enabled = false;
		}
		//ルーティンモード
		else
		{
			bool isRoutineInFestival = false;
			// Only a positive campaign id is looked up. A match in the routine campaign data puts
			// the campaign text before the mission name.
			if (myRoomInfo.Value.campaign_id > 0)
			{
				isRoutineInFestival = GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(myRoomInfo.Value.campaign_id) != null;
			}

			CourseLabel.text = string.Empty;
			CategoryLabel.text = isRoutineInFestival ? RoutineCampaignUtil.routineCampaignTextLine + missionEle.name : missionEle.name;
			// The current and maximum join counts are joined around a string fetched by number.
			MemberLabel.text = myRoomInfo.Value.current_join + Module.gwm<string>(2176516831u) + myRoomInfo.Value.maximum_join;

			CategoryLabel.enabled = true;
			MemberLabel.enabled = true;
		}
	}

	public void SetTextAsRoomDetailBar(string text)
	{
		CourseLabel.text = string.Empty;
		MemberLabel.text = string.Empty;
		// A zero line width and a centre pivot at local x 0 centre the text in the row.
		CategoryLabel.lineWidth = 0;
		CategoryLabel.pivot = UIWidget.Pivot.Center;
		CategoryLabel.transform.SetLocalPosX(0f);
		CategoryLabel.text = text;
	}

	#endregion
}
