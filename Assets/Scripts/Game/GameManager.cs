using System;
using UnityEngine;

/// <summary>
/// Game-wide state and requests: the player's status in the current area, the status of a
/// character the player's items are lent to, the item status list, and the layer and body-size
/// settings the field code reads.
/// </summary>
public class GameManager
{
	private static GameManager s_instance;

	/// <summary>Set while the player data must be asked for again; screens clear it once they have it.</summary>
	public static bool isReqPlayerdata = true;

	public static readonly Defines defines = new Defines();

	/// <summary>The own character's status as getAreaInfo last received it.</summary>
	public ChrStatResponsePacket chrStatus;

	public static GameManager getInstance()
	{
		if (s_instance == null)
		{
			s_instance = new GameManager();
		}
		return s_instance;
	}

	/// <summary>Layer names and sizes of the field.</summary>
	public class Defines
	{
		/// <summary>Layer of the background (walls and ground).</summary>
		public string backLayer = "Back";
		/// <summary>Layer of obstacles placed on the field.</summary>
		public string obstacleLayer = "Obstacle";
		/// <summary>Body of an NPC whose model gives no size.</summary>
		public BodySize defaultNpcBodySize = new BodySize(1f, 2f);
	}

	public struct BodySize
	{
		public float width;
		public float height;

		public BodySize(float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>Asks for the own character's status in the current area (kept in chrStatus), then calls dst.</summary>
	public Coroutine getAreaInfo(Action dst)
	{
		return NetManager.inst.ExchangePacket((ChrStatResponsePacket res) =>
		{
			chrStatus = res;
			dst();
		}, new ChrStatRequestPacket());
	}

	/// <summary>
	/// The status of character character_no. The server answers the own character's status only,
	/// so for any other character onError is called.
	/// </summary>
	public void getPartnerStatus(int character_no, Action<ChrStatResponsePacket> dst, Action onError)
	{
		if (NetManager.inst.mainPlayer == null || NetManager.inst.mainPlayer.playerNo != character_no)
		{
			onError();
			return;
		}
		NetManager.inst.ExchangePacket((ChrStatResponsePacket res) => dst(res), new ChrStatRequestPacket());
	}

	/// <summary>Asks for the list of item status raises.</summary>
	public Coroutine getItemStatusInfoList(Action<GetItemStatusInfoListResponse> dst)
	{
		return NetManager.inst.ExchangePacket((GetItemStatusInfoListResponse res) => dst(res), new GetItemStatusListRequest());
	}
}
