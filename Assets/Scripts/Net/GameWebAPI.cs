using System;
using System.Collections;

/// <summary>
/// The game's web API as the field code calls it: request forms, converted responses and the
/// result codes. The requests travel to the game server as packets (NetManager.ExchangePacket)
/// or as commands (Protocol.Send).
/// </summary>
public static class GameWebAPI
{
	/// <summary>Result of a web request.</summary>
	public enum common_errorcode
	{
		RESPONSE_SUCCESS = 0,
		TIMEOUT = 1,
		AUTH_ERROR = 2,
	}

	/// <summary>Answers RESPONSE_SUCCESS while the player is logged in to the game server, AUTH_ERROR otherwise.</summary>
	public static IEnumerator GetUserAuth(Action<common_errorcode> dst)
	{
		yield return null;
		dst((NetManager.inst != null && NetManager.inst.isLogin) ? common_errorcode.RESPONSE_SUCCESS : common_errorcode.AUTH_ERROR);
	}

	/// <summary>The official PvP entrance menu.</summary>
	public static class RespDataEntranceMenuOP_GetMenuData
	{
		/// <summary>The UI root the official PvP menu windows are created under.</summary>
		public const string OPvPMenuAssetPath = GameConstants.UI_ROOT_PATH;
	}

	/// <summary>Form of the skill boost update request.</summary>
	public class MessageUpdateSkillBoostRequestData : APIWebCon.IRequestData
	{
		public MessageUpdateSkillBoostRequestPacket SetSendData { get; set; }

		public RequestPacket packet
		{
			get { return SetSendData; }
		}
	}

	/// <summary>The skill boost of one player as the web API answers it.</summary>
	public class RespDataMA_UpdateSkillBoostInfo
	{
		public int skillboostID;
		public int start;
		public DEBUFFInfo[] buffInfos = new DEBUFFInfo[0];
		private MessageUpdateSkillBoostResponsePacket response;

		/// <summary>
		/// Reads the boost of the own player (its entry in the per-player list) out of the answer;
		/// an answer without that entry gives an empty boost.
		/// </summary>
		public static RespDataMA_UpdateSkillBoostInfo Convert(ResponsePacket packet)
		{
			var converted = new RespDataMA_UpdateSkillBoostInfo();
			converted.response = packet as MessageUpdateSkillBoostResponsePacket;
			if (converted.response == null || converted.response.skillboostInfoPacket == null || PlayerController.inst == null)
			{
				return converted;
			}
			int playerNo = PlayerController.inst.fieldPlayer.playerNo;
			if (playerNo >= 0 && playerNo < converted.response.skillboostInfoPacket.Length && converted.response.skillboostInfoPacket[playerNo] != null)
			{
				SkillBoostInfoResponsePacket info = converted.response.skillboostInfoPacket[playerNo];
				converted.skillboostID = info.m_skillboostID;
				converted.start = info.m_start;
				converted.buffInfos = info.m_buffDfee ?? new DEBUFFInfo[0];
			}
			return converted;
		}

		/// <summary>The answer packet the data was converted from (null when the answer was of another kind).</summary>
		public void setXml(out MessageUpdateSkillBoostResponsePacket packet)
		{
			packet = response;
		}
	}

	/// <summary>Sends the skill boost requests of the field (PlayerController.fieldManager).</summary>
	public class FieldManager
	{
		public UnityEngine.Coroutine RequestGetSkillBoost(MessageUpdateSkillBoostRequestPacket packet, Action<RespDataMA_UpdateSkillBoostInfo> dst)
		{
			return NetManager.inst.ExchangePacket((MessageUpdateSkillBoostResponsePacket res) =>
			{
				dst(RespDataMA_UpdateSkillBoostInfo.Convert(res));
			}, packet);
		}
	}

	/// <summary>Form that raises the count of an NPC function the player has used.</summary>
	public class RequestStatusUpdateNPCAction
	{
		public RequestStatusUpdateNPCActionClient Data;
	}

	public class RequestStatusUpdateNPCActionClient
	{
		public FuncType funcType;

		public RequestStatusUpdateNPCActionClient(FuncType funcType)
		{
			this.funcType = funcType;
		}
	}

	public static class StatusUpdateNPCAction
	{
		/// <summary>Command that counts an NPC function.</summary>
		public const string URI = "status.npc.action.update";
	}
}
