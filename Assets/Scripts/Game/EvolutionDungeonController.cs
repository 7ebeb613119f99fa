using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of an evolution dungeon room (PvpRoomMode.EvolutionDungeon), created by the login
/// flow when the player enters such a room. Runs the same wait / play / end phases as the
/// challenge dungeon's CDgnController on a single floor, and keeps the reward box icon that
/// collects the dungeon's drops for as long as the dungeon lasts.
/// </summary>
public class EvolutionDungeonController : DungeonControllerSuperClass
{
	public static EvolutionDungeonController m_inst;

	/// <summary>Set by the detail menu when the player creates the room and enters it first.</summary>
	public static bool isAuthorFirstEnter = false;

	// Seconds left when the room had already finished on entry.
	private int m_finished_time;

	public override RoomType roomType
	{
		get { return RoomType.Evolution; }
	}

	protected override bool isMemberDisp
	{
		get { return myRoomDetailInfo.maximum_join > 1; }
	}

	public static IEnumerator Create(PvpRoomDetailInfo in_roomDetailInfo)
	{
		// One controller at a time; a second entry while one exists changes nothing.
		if (m_inst != null)
		{
			yield break;
		}
		GameObject go = new GameObject(typeof(EvolutionDungeonController).Name);
		EvolutionDungeonController controller = go.AddComponent<EvolutionDungeonController>();
		controller.Init(in_roomDetailInfo);
		if (in_roomDetailInfo.waitTime_sec > 0)
		{
			CommonApi.PvpForceStart(OnForceStart);
		}
		yield break;
	}

	private void Init(PvpRoomDetailInfo in_roomDetailInfo)
	{
		m_inst = this;
		myRoomDetailInfo = in_roomDetailInfo;

		if (in_roomDetailInfo.waitTime_sec > 0)
		{
			state = PvController.PvState.Create;
		}
		else
		{
			state = PvController.PvState.Playing;
			BattleStartUICreate();
		}
		SetCountTime(Time.fixedTime, in_roomDetailInfo.waitTime_sec);
		ParticipantListSet(in_roomDetailInfo);

		if (in_roomDetailInfo.finished)
		{
			state = PvController.PvState.End;
			if (in_roomDetailInfo.finished_time > 0)
			{
				m_finished_time = in_roomDetailInfo.duration_sec - in_roomDetailInfo.finished_time;
			}
		}

		// Drops picked up in the dungeon go to the reward box until the dungeon ends.
		RewardBoxIcon.IconCreate();
	}

	/// <summary>
	/// The room's creator has authority; otherwise the first listed member has it, with the
	/// player moved to the end of the list so another member keeps authority.
	/// </summary>
	private void ParticipantListSet(PvpRoomDetailInfo in_roomDetailInfo)
	{
		if (in_roomDetailInfo.playerInfoS != null)
		{
			foreach (PvpRoomPalyerInfo info in in_roomDetailInfo.playerInfoS)
			{
				participantList.Add(info.character_no);
			}
		}
		int player_no = PlayerController.inst.fieldPlayer.playerNo;
		authorityPlayer = NetManager.inst.instRoomAuthorityPlayerNo;
		if (authorityPlayer != 0)
		{
			NetManager.inst.instRoomAuthorityPlayerNo = 0;
			return;
		}
		if (isAuthorFirstEnter)
		{
			isAuthorFirstEnter = false;
		}
		else
		{
			participantList.Remove(player_no);
			participantList.Add(player_no);
		}
		authorityPlayer = (participantList.Count > 0) ? participantList[0] : player_no;
	}

	protected override void RoomInfoUpdate(PvpRoomDetailInfo in_info)
	{
		base.RoomInfoUpdate(in_info);
		if (state == PvController.PvState.Waiting)
		{
			SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
			StartButtonCreate();
			MemberCountUICreate();
			UpdateMemberCountUI();
		}
		else if (state == PvController.PvState.Playing)
		{
			SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);
		}
	}

	protected override void CreateStateExec()
	{
		if (Time.fixedTime > dispTime + DISP_TIME)
		{
			dispTime = 0.0f;
			state = PvController.PvState.Waiting;
			exitButton = UIManager.inst.CreateExitButton(this);
		}
	}

	protected override void WaitingStateExec()
	{
		// No damage is taken while the members gather.
		NetManager.inst.isDamageAnnul = true;
		if (exitButton == null && !PlayerController.inst.isDead)
		{
			exitButton = UIManager.inst.CreateExitButton(this);
		}
		if (countObj == null)
		{
			CountUICreate();
			StartButtonCreate();
		}
		MemberCountUICreate();
		int countTime = GetCountTime();
		if (countTime <= 0)
		{
			DestroyImmediate(countObj);
			state = PvController.PvState.Stundby;
			return;
		}
		if (countLabel != null)
		{
			countLabel.text = GetCountTimeMinutesText(countTime, false);
		}
	}

	protected override void StundbyStateExec()
	{
		if (countObj != null)
		{
			DestroyImmediate(countObj);
		}
	}

	protected override void PlayingStateExec()
	{
		if (memberCountButton)
		{
			Destroy(memberCountButton);
			memberCountButton = null;
		}
		NetManager.inst.isDamageAnnul = false;
		if (exitButton == null && !PlayerController.inst.isDead)
		{
			exitButton = UIManager.inst.CreateExitButton(this);
		}
		if (countObj == null)
		{
			CountUICreate();
		}
		if (countLabel != null)
		{
			countLabel.text = GetCountTimeMinutesText(GetCountTime(), false);
		}
	}

	protected override void EndStateExec()
	{
		if (exitButton == null && !PlayerController.inst.isDead)
		{
			exitButton = UIManager.inst.CreateExitButton(this);
		}
		if (m_finished_time > 0)
		{
			if (countObj == null)
			{
				CountUICreate();
			}
			if (countLabel != null)
			{
				countLabel.text = GetCountTimeMinutesText(m_finished_time, false);
			}
		}
	}

	protected override IEnumerator StartButtonExec(Action<bool> res)
	{
		GameObject go = GuildManager.CreateYesNoWindow((bool flag) => { res(flag); }, StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_COMMON_00009), StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_DUNGEON_START_WARNING), GameConstants.UI_ROOT_PATH);
		while ((bool)go)
		{
			// The question goes away with the count display once the wait is over.
			if (!(bool)countObj)
			{
				DestroyImmediate(go);
				yield break;
			}
			yield return null;
		}
	}

	protected override IEnumerator ExitButtonExec(Action<bool> res)
	{
		GameObject go = GuildManager.CreateYesNoWindow((bool flag) => { res(flag); }, StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_LEAVE_00003), StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_LEAVE_00087), GameConstants.UI_ROOT_PATH);
		while ((bool)go)
		{
			if (!(bool)countObj && state != PvController.PvState.End)
			{
				DestroyImmediate(go);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>Leaves through the dungeon entrance of the field the player came from.</summary>
	protected override void ExitExec()
	{
		FieldEntranceElement element = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, GameConstants.GetDungeonEntranceNo());
		if (element == null)
		{
			GameCommandApi.RequestCommand(GameCommand.TeleportToMap, new object[] { NetManager.inst.LastEnteredFieldNo });
		}
		else
		{
			GameCommandApi.RequestCommand(GameCommand.MOVEMENT_FIELD, new object[] { element.field_no, element.position_x, element.position_y, element.position_z, element.angle });
		}
	}

	public override void ResponseNotify(PvpNotifyType in_type)
	{
		switch (in_type)
		{
		case PvpNotifyType.START:
			if (countObj)
			{
				DestroyImmediate(countObj);
			}
			// A single floor: the start is the play.
			state = PvController.PvState.Playing;
			BattleStartUICreate();
			SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec);
			break;
		case PvpNotifyType.FINISH:
			state = PvController.PvState.End;
			break;
		}
	}

	public override void Delete()
	{
		RewardBoxIcon.IconDelete();
		base.Delete();
	}

	void OnDestroy()
	{
		if (m_inst == this)
		{
			m_inst = null;
		}
	}

	private static void OnForceStart(ServerApiResult result)
	{
	}
}
