using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// NetManager members the rest of the code calls that no part of NetManager declares.
/// </summary>
public partial class NetManager : MonoBehaviour
{
	/// <summary>
	/// States of the KPI login sequence (CommonApi.KpiCallTask waits on them).
	/// </summary>
	public enum UserState : int
	{
		None = 0,
		LOGIN_INFORMING,
		KPI_INFORM,
	}

	/// <summary>
	/// Id of the server the KPI connection is talking to; 0 until the server has told it.
	/// </summary>
	public int dstServerId { get; set; }

	public UserState curUserState { get; set; }

	/// <summary>
	/// True when the server has refused the request (its analysis type turned to the error type).
	/// </summary>
	private bool IsErrorPacketType(PacketType type)
	{
		return type == PacketType.PACKET_TYPE_ERROR;
	}

	/// <summary>
	/// 認証開始。失敗時はダイアログを表示して再認証する
	/// </summary>
	IEnumerator StartAuthInternal(Action<int, bool> dest, HostAndPort[] candidacyHosts)
	{
		return StartAuth(dest, candidacyHosts);
	}

	/// <summary>
	/// Hosts to authenticate against: the one last connected to when its port is known, else the
	/// mapping's title servers.
	/// </summary>
	HostAndPort[] GetConnectedHostMapping(ServerMappingInfoList hostMapping, bool isTitle)
	{
		if (last_connect_port != 0)
		{
			return new HostAndPort[] { hostMapping.GetHost(last_connect_port, hostMapping.GetTitleServerHostRandom()) };
		}
		return hostMapping.GetTitleServerHostArray(isTitle);
	}

	/// <summary>
	/// Opens the game connection to the given host; false when it cannot be reached.
	/// </summary>
	public bool Connect(HostAndPort host)
	{
		CloseSocket();
		TcpSocketWrapper socket = new TcpSocketWrapper();
		if (!socket.setupSocket(host.host, host.port))
		{
			return false;
		}
		socketWapper = socket;
		hostAndPort = host;
		return true;
	}

	public void Close()
	{
		CloseSocket();
	}

	public void Disconnect()
	{
		CloseSocket();
	}

	/// <summary>
	/// Records the host being tried as the current server host.
	/// </summary>
	public void UpdateServerHost(HostAndPort host)
	{
		hostAndPort = host;
	}

	/// <summary>
	/// Sends the account's auth request on the open connection; dst gets the reply. The credentials
	/// are the current account's, which AuthRequest reads from the AccountInfo.
	/// </summary>
	public Coroutine readyAuthorized(Action<AuthResponse> dst, params object[] credentials)
	{
		return ExchangePacket<AuthResponse>(dst, new AuthRequest(accinfo, ServerInfo.currentServerInfo.proxyWebSiteCode));
	}

	/// <summary>
	/// Sends the request and waits up to timeOut seconds for its reply T, handing the reply to no
	/// one: the caller has subscribed to T beforehand and gets it there (CommonApi friend/party asks).
	/// </summary>
	public Coroutine ExchangePacket<T>(RequestPacket requestPaket, float timeOut) where T : ResponsePacket
	{
		return StartCoroutine(ExchangePacketInternal<T>(delegate(T response) { }, requestPaket, timeOut));
	}

	/// <summary>
	/// The map of the field the player is in (the root of its scene, or its prefab's copy).
	/// </summary>
	GameObject fieldMap;

	/// <summary>
	/// Enters the field the map-in reply names: it becomes the current field, the previous map goes, and
	/// the map is loaded from its bundle (the named scene, else the field's landscape), a scene bundle
	/// added on top of the scenes already loaded. The main UI (with the mini map of the new map) shows
	/// again once the map is in.
	/// </summary>
	IEnumerator ChangeField(string sceneName, MobfieldInResponse mobfieldin, PvpRoomDetailInfo? roomDetailInfo)
	{
		channelFieldNo = mobfieldin.inFieldNumber;
		// A room's field is left for the field last entered before it (its callers set it on entering).
		if (!roomDetailInfo.HasValue)
		{
			LastEnteredFieldNo = mobfieldin.inFieldNumber;
		}
		SceneManager.currentField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(channelFieldNo);
		if (fieldMap != null)
		{
			Destroy(fieldMap);
		}
		// A room's pieces (its edit manager, made beside the map, holds them) go with its map.
		foreach (GuildRoomEdit.EditManager pieces in FindObjectsOfType<GuildRoomEdit.EditManager>())
		{
			Destroy(pieces.gameObject);
		}
		string path = string.IsNullOrEmpty(sceneName) ? SceneManager.currentField.landscape : sceneName;
		yield return CommonApi._LoadPrefab(path, (map) => { fieldMap = map; });
		// The field's NPCs and portals (its rows of the NPC and portal tables) stand on the new map;
		// the previous field's NPCs go with it. Each NPC shows once its quest conditions are checked.
		SceneManager.npcManager.Reset();
		foreach (NPCElement npc in GlobalResources.GLOBAL_RESOURCES.npcData.FindAll(npc => npc.fieldNo == channelFieldNo))
		{
			yield return StartCoroutine(SceneManager.npcManager.AddNPCTask((controller) =>
			{
				if (controller != null)
				{
					StartCoroutine(SceneManager.npcManager.CheckDisp((NPCController)controller));
				}
			}, npc));
		}
		foreach (FieldPortalElement portalElement in GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(channelFieldNo))
		{
			PortalController portal = SceneManager.portalManager.AddNewPortal(portalElement);
			if (portal != null)
			{
				StartCoroutine(portal.UnlockCheck());
			}
		}
		// A room's map places the room's furniture; its layout map also sets up the layout edit (its exit button and icon)
		// once the field entry is done, as the map's own scene would (the entry resets the exit button).
		MyRoomEdit.MyRoomEditManager room = MyRoomEdit.MyRoomEditManager.GetInstance();
		if (room.IsMyRoom(channelFieldNo) && room.is_layout_room)
		{
			MyRoomEdit.LayoutMapInTask task = new MyRoomEdit.LayoutMapInTask();
			yield return task.Init();
			StartCoroutine(AfterFieldEntry(task.Execute()));
		}
		else if (room.IsMyRoom(channelFieldNo))
		{
			MyRoomEdit.MyRoomInTask task = new MyRoomEdit.MyRoomInTask();
			yield return task.Init();
			task.Execute();
		}
		// The guild room's map (the constant its entry changes to) places the guild's furniture; its layout map (the
		// constant its layout button changes to) sets up the layout edit, likewise. Another field drops them.
		GuildRoomEdit.GuildRoomEditManager.GetInstance().Clear();
		if (IsConstField("editor_map_id"))
		{
			GuildRoomEdit.LayoutMapInTask task = new GuildRoomEdit.LayoutMapInTask();
			yield return task.Init();
			StartCoroutine(AfterFieldEntry(task.Execute()));
		}
		else if (IsConstField("4mdcDI"))
		{
			GuildRoom.GuildRoomInTask task = new GuildRoom.GuildRoomInTask();
			yield return task.Init();
			task.Execute();
		}
		// The mini map takes the new map's image and base point, and builds its icons when it shows again.
		if (fieldMap != null)
		{
			MiniMapWindow.inst.InitMapResource(fieldMap);
		}
		MiniMapWindow.inst.IsCreate = true;
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// Runs the job once the field entry has finished (the login's progress flag cleared at its end).
	/// </summary>
	IEnumerator AfterFieldEntry(IEnumerator job)
	{
		yield return new WaitUntil(() => !isLoginProgress);
		yield return StartCoroutine(job);
	}

	/// <summary>
	/// The field entered is the one the constant names (as CommonApi.MapChangeInConstElement reads it).
	/// </summary>
	bool IsConstField(string const_name)
	{
		ConstElement element = ConstInfoExec.AcquisitionConst(GlobalResources.GLOBAL_RESOURCES.constData, const_name);
		int field_no;
		return element != null && int.TryParse(element.value[0], out field_no) && field_no == channelFieldNo;
	}

	/// <summary>
	/// After the connection was lost during login: log in again.
	/// </summary>
	void SceneReloginProssec()
	{
		ReloginStart();
	}

	public static void NetLog(string message)
	{
		Debug.Log(message);
	}
}
