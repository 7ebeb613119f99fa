// Stands in for Photon PUN (PhotonNetwork, PhotonView, PhotonPlayer, rooms, regions) and Photon Voice
// (settings, network, recorder, speaker) as the game calls them. Nothing connects: the client stays
// offline, in no room and with no other players; view ids and settings are held as set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

namespace PhotonEngine
{
	/// <summary>Marks a method that other clients may call by name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class PunRPC : Attribute
	{
	}
}

public enum CloudRegionCode
{
	eu,
	us,
	asia,
	jp,
	au,
	usw,
	sa,
	cae,
	kr,
	@in,
	ru,
	rue,
	none,
}

public enum DisconnectCause
{
	DisconnectByServerUserLimit,
	ExceptionOnConnect,
	DisconnectByServerTimeout,
	DisconnectByServerLogic,
	Exception,
	InvalidAuthentication,
	MaxCcuReached,
	InvalidRegion,
	SecurityExceptionOnConnect,
	DisconnectByClientTimeout,
	InternalReceiveException,
	AuthenticationTicketExpired,
}

public class PhotonPlayer
{
	internal PhotonPlayer(int actorID, string name)
	{
		ID = actorID;
		NickName = name;
	}

	public int ID { get; private set; }

	public string NickName { get; set; }
}

public class RoomOptions
{
	public bool IsVisible = true;
	public byte MaxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class NetworkingPeer
{
	readonly Dictionary<int, PhotonView> mViews = new Dictionary<int, PhotonView>();

	public void RegisterPhotonView(PhotonView view)
	{
		if (view != null) mViews[view.viewID] = view;
	}

	public void LocalCleanPhotonView(PhotonView view)
	{
		if (view != null && mViews.TryGetValue(view.viewID, out PhotonView held) && held == view) mViews.Remove(view.viewID);
	}
}

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	public static readonly List<int> manuallyAllocatedViewIds = new List<int>();

	public static bool autoJoinLobby = true;

	/// <summary>The local player (actor id -1 until a room is joined, which never happens here).</summary>
	public static readonly PhotonPlayer player = new PhotonPlayer(-1, "");

	static readonly System.Diagnostics.Stopwatch mClock = System.Diagnostics.Stopwatch.StartNew();

	/// <summary>Network time in seconds; offline it is the local clock since start.</summary>
	public static double time
	{
		get { return mClock.Elapsed.TotalSeconds; }
	}

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	public static bool connecting
	{
		get { return false; }
	}

	public static bool connected
	{
		get { return false; }
	}

	public static bool connectedAndReady
	{
		get { return false; }
	}

	public static bool inRoom
	{
		get { return false; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return new PhotonPlayer[0]; }
	}

	/// <summary>No server is reached: gives false and stays offline.</summary>
	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		return false;
	}

	public static void Disconnect()
	{
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return false;
	}

	public static bool LeaveRoom()
	{
		return false;
	}

	public static void UnAllocateViewID(int viewID)
	{
		manuallyAllocatedViewIds.Remove(viewID);
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;

	/// <summary>The player whose actor id owns this view id (viewID / MAX_VIEW_IDS); offline only the local player.</summary>
	public PhotonPlayer owner
	{
		get
		{
			int ownerId = viewID / PhotonNetwork.MAX_VIEW_IDS;
			return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null;
		}
	}

	/// <summary>Calls methodName on targetPlayer's copy of this view; offline there is no one to send to.</summary>
	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
	}
}

public class PhotonVoiceSettings
{
	static PhotonVoiceSettings mInstance;

	public static PhotonVoiceSettings Instance
	{
		get
		{
			if (mInstance == null) mInstance = new PhotonVoiceSettings();
			return mInstance;
		}
	}

	public bool AutoConnect = true;
	public bool AutoDisconnect;
	public bool AutoTransmit = true;
	public bool VoiceDetection;
}

public static class PhotonVoiceNetwork
{
	/// <summary>No voice server is reached: gives false.</summary>
	public static bool Connect()
	{
		return false;
	}

	public static void Disconnect()
	{
	}
}

public class PhotonVoiceRecorder : Photon.MonoBehaviour
{
	public bool Transmit { get; set; }
}

/// <summary>Plays a remote player's voice through the AudioSource it brings along.</summary>
public class PhotonVoiceSpeaker : Photon.MonoBehaviour
{
	void Awake()
	{
		if (GetComponent<AudioSource>() == null) gameObject.AddComponent<AudioSource>();
	}
}
