/*
 * Runs a single Photon voice-chat session attached to the local player object. Initialize creates
 * the component and presets voice settings; ConnectServer picks a cloud region and connects;
 * JoinRoom joins or creates a named room, deferring the join until OnConnectedToMaster if the
 * client is not yet ready. Once in a room, each remote player gets a PhotonView with a speaker
 * under this object, with the view ID derived from their player ID. RefreshBlockUser then mutes or
 * unmutes those speakers from a local block list and BlackListManager. The Photon callbacks keep
 * reconnecting and rejoining until DisconnectServer or LeaveCurrentRoom clears the retry flag or
 * the room id, and OnReadyToTalk reports false whenever the session is not yet usable.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using PhotonEngine;

public class VoiceChatManager : Photon.MonoBehaviour {
	public enum RoomType {
		Party
	}

	public static VoiceChatManager Instance {
		get;
		private set;
	}

	public static event Action OnInitialize;
	public static event Action OnKill;
	public static event Action<bool> OnReadyToTalk;

	/// <summary>
	/// True only while the singleton exists and Photon reports the client inside a room.
	/// </summary>
	public static bool IsReady {
		get {
			return Instance!=null && Instance.InRoom==true;
		}
	}

	public VoiceChatManager.RoomType CurrentRoomType {
		get;
		private set;
	}

	public string CurrentRoomId {
		get;
		private set;
	}

	/// <summary>
	/// Returns early if an instance already exists or there is no player to attach to. OnInitialize
	/// fires before the object is built. Parenting under the player means destroying the player
	/// runs OnDestroy and so Kill.
	/// </summary>
	public static void Initialize() {
		GameObject voiceChatManager = null;

		if(Instance != null)
			return;

		if(PlayerController.inst == null)
			return;

		if(OnInitialize != null)
			OnInitialize();

		voiceChatManager = new GameObject(Module.gwp<string>( 3726942323u ));
		voiceChatManager.transform.SetParent(PlayerController.inst.transform, false);
		Instance = voiceChatManager.AddComponent<VoiceChatManager>();

		PhotonVoiceSettings.Instance.AutoConnect = true;
		PhotonVoiceSettings.Instance.AutoDisconnect = true;
		PhotonVoiceSettings.Instance.AutoTransmit = false;
		PhotonVoiceSettings.Instance.VoiceDetection = false;

		PhotonNetwork.autoJoinLobby = false;
	}

	/// <summary>
	/// The order matters: leave the room, then disconnect, which clears retryConnect so the
	/// disconnect callbacks do not reconnect. Instance is nulled before the deferred Destroy
	/// reaches OnDestroy, so Kill is not re-entered.
	/// </summary>
	public static void Kill() {
		if(Instance == null)
			return;

		if(Instance.InRoom == true)
			Instance.LeaveCurrentRoom();

		if(Instance.IsConnected == true || Instance.IsConnecting == true)
			Instance.DisconnectServer();

		if(OnKill != null)
			OnKill();

		UnityEngine.Object.Destroy(Instance.gameObject);
		Instance = null;
	}

	public bool IsConnecting {
		get {
			return PhotonNetwork.connecting;
		}
	}

	public bool IsConnected {
		get {
			return PhotonNetwork.connected;
		}
	}

	public bool InRoom {
		get {
			return PhotonNetwork.inRoom;
		}
	}

	/// <summary>
	/// The value is stored so that a recorder created later by addOwnPhotonView starts with the
	/// same setting.
	/// </summary>
	public bool Transmit {
		get {
			return this.savedTransmit;
		}
		set {
			this.savedTransmit = value;

			if(this.ownRecorder != null) {
				this.ownRecorder.Transmit = this.savedTransmit;
			}

			PhotonVoiceSettings.Instance.AutoTransmit = this.savedTransmit;
		}
	}

	void OnDestroy() {
		if(Instance == this) {
			Kill();
		}
	}

	/// <summary>
	/// These three callbacks reconnect only while retryConnect is set, which ConnectServer sets and
	/// DisconnectServer clears.
	/// </summary>
	public virtual void OnDisconnectedFromPhoton() {
		if(this.retryConnect)
			ConnectServer();
	}

	public virtual void OnConnectionFail(DisconnectCause cause) {
		if(this.retryConnect)
			ConnectServer();
	}

	public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) {
		if(this.retryConnect)
			ConnectServer();
	}

	/// <summary>
	/// A JoinRoom made before the connection was ready left its id in CurrentRoomId, so the join is
	/// carried out here. LeaveCurrentRoom nulls the id, which stops rejoining.
	/// </summary>
	public virtual void OnConnectedToMaster() {
		if(string.IsNullOrEmpty(this.CurrentRoomId) == false)
			JoinRoom(this.CurrentRoomType, this.CurrentRoomId);
	}

	public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
		short errorCode = (short)codeAndMsg[0];
		string errorMsg = (string)codeAndMsg[1];

		if(string.IsNullOrEmpty(this.CurrentRoomId) == false)
			JoinRoom(this.CurrentRoomType, this.CurrentRoomId);
	}

	public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		short errorCode = (short)codeAndMsg[0];
		string errorMsg = (string)codeAndMsg[1];

		if(string.IsNullOrEmpty(this.CurrentRoomId) == false)
			JoinRoom(this.CurrentRoomType, this.CurrentRoomId);
	}

	/// <summary>
	/// Any views from an earlier room are dropped before our own is added. Each other player whose
	/// nickname parses as a number on BlackListManager is sent an RPC carrying our own player
	/// number. Nicknames are numeric because addOwnPhotonView sets playerName to the player number.
	/// </summary>
	public virtual void OnJoinedRoom() {
		PhotonPlayer player = null;
		PhotonPlayer[] playerList = null;

		this.clearPhotonView();
		this.addOwnPhotonView();

		this.RefreshUserList();

		playerList = PhotonNetwork.otherPlayers;

		for(int i=0; i < playerList.Length; i++) {
			player = playerList[i];

			int playerNo = 0;
			if(int.TryParse(player.NickName, out playerNo) == true) {
				if(BlackListManager.Contains(playerNo)==true) {
					this.ownView.RPC(Module.gwo<string>( 2312451297u ), player, NetManager.inst.mainPlayer.playerNo);
				}
			}
		}

		callOnReadyToTalk(true);
	}

	public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
		this.RefreshUserList();

		int playerNo = 0;
		if(int.TryParse(newPlayer.NickName, out playerNo) == true) {
			if(BlackListManager.Contains(playerNo)==true) {
				this.ownView.RPC(Module.gwm<string>( 831672277u ), newPlayer, NetManager.inst.mainPlayer.playerNo);
			}
		}
	}

	/// <summary>
	/// A local block is dropped when the blocked player leaves, so it does not carry over if they
	/// return.
	/// </summary>
	public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
		this.RefreshUserList();

		int playerNo = 0;
		if(int.TryParse(otherPlayer.NickName, out playerNo) == true) {
			if(this.blockedUserList.Contains(playerNo)==true) {
				this.blockedUserList.Remove(playerNo);
			}
		}
	}

	/// <summary>
	/// The refresh passes sendRpc false, so a local block or unblock only toggles the audio source
	/// and sends nothing.
	/// </summary>
	public void AddBlockUser(int userNo) {
		if(this.blockedUserList.Contains(userNo) == false) {
			this.blockedUserList.Add(userNo);

			this.RefreshBlockUser(false);
		}
	}

	public void RemoveBlockUser(int userNo) {
		if(this.blockedUserList.Contains(userNo) == true) {
			this.blockedUserList.Remove(userNo);

			this.RefreshBlockUser(false);
		}
	}

	/// <summary>
	/// Destroys every tracked view and empties the local block list. Each loop pass frees the first
	/// manually allocated ID, and the loop ends only when UnAllocateViewID removes that ID from the
	/// list.
	/// </summary>
	private void clearPhotonView() {
		foreach(KeyValuePair<int, PhotonView> keyValue in this.photonViewList) {
			PhotonNetwork.networkingPeer.LocalCleanPhotonView(keyValue.Value);
			UnityEngine.Object.Destroy(keyValue.Value.gameObject);
		}

		this.photonViewList.Clear();
		this.blockedUserList.Clear();

		while(PhotonNetwork.manuallyAllocatedViewIds.Count > 0) {
			int viewId = PhotonNetwork.manuallyAllocatedViewIds[0];
			PhotonNetwork.UnAllocateViewID(viewId);
		}
	}

	private void addOwnPhotonView() {
		PhotonView photonView = null;
		PhotonVoiceRecorder voiceRecorder = null;

		PhotonNetwork.playerName = NetManager.inst.mainPlayer.playerNo.ToString();

		// Every client uses the same scheme: a player with ID 3 owns view 3 * MAX_VIEW_IDS + 1.
		// RefreshUserList uses it to predict the view IDs of remote players.
		int viewId = PhotonNetwork.player.ID * PhotonNetwork.MAX_VIEW_IDS + 1;

		GameObject viewObj = new GameObject(PhotonNetwork.playerName);
		viewObj.transform.parent = this.transform;
		viewObj.transform.localPosition = Vector3.zero;

		photonView = viewObj.AddComponent<PhotonView>();
		voiceRecorder = viewObj.AddComponent<PhotonVoiceRecorder>();
		viewObj.AddComponent<PhotonRPCDelegator>();


		PhotonNetwork.manuallyAllocatedViewIds.Add(viewId);

		photonView.viewID = viewId;
		this.photonViewList.Add(viewId, photonView);
		this.ownView = photonView;

		this.ownRecorder = voiceRecorder;
		this.ownRecorder.Transmit = this.savedTransmit;
	}

	/// <summary>
	/// Linear search by owner; returns null when no tracked view belongs to the player.
	/// </summary>
	private PhotonView getPhotonViewFromPlayer(PhotonPlayer player) {
		foreach(PhotonView photonView in this.photonViewList.Values) {
			if(photonView.owner == player) {
				return photonView;
			}
		}

		return null;
	}

	private static void callOnReadyToTalk(bool isReady) {
		if(OnReadyToTalk != null)
			OnReadyToTalk(isReady);
	}

	/// <summary>
	/// Maps the game's server group to a cloud region. For example, group 140 picks us and 160
	/// picks asia, while an unlisted group such as 100 falls to the default, jp.
	/// </summary>
	public void ConnectServer() {
		CloudRegionCode cloudRegionCode = CloudRegionCode.eu;

		switch(ServerInfo.currentServerInfo.serverGroupNo) {
			case 140:
			cloudRegionCode = CloudRegionCode.us;
			break;

			case 170:
			cloudRegionCode = CloudRegionCode.eu;
			break;

			case 120:
			cloudRegionCode = CloudRegionCode.jp;
			break;

			case 150:
			cloudRegionCode = CloudRegionCode.asia;
			break;

			case 130:
			cloudRegionCode = CloudRegionCode.kr;
			break;

			case 160:
			cloudRegionCode = CloudRegionCode.asia;
			break;

			case 220:
			cloudRegionCode = CloudRegionCode.asia;
			break;

			case 200:
			cloudRegionCode = CloudRegionCode.eu;
			break;

			case 180:
			cloudRegionCode = CloudRegionCode.eu;
			break;

			case 190:
			cloudRegionCode = CloudRegionCode.eu;
			break;

			case 210:
			cloudRegionCode = CloudRegionCode.ru;
			break;

			default:
			cloudRegionCode = CloudRegionCode.jp;
			break;
		}

		this.retryConnect = true;

		PhotonNetwork.ConnectToRegion(cloudRegionCode, Module.gwp<string>( 2299351370u ));
		PhotonVoiceNetwork.Connect();

		callOnReadyToTalk(false);
	}

	public void DisconnectServer() {
		this.retryConnect = false;

		PhotonVoiceNetwork.Disconnect();
		PhotonNetwork.Disconnect();

		callOnReadyToTalk(false);
	}

	/// <summary>
	/// The type and id are saved before the readiness check, so a call made while disconnected is
	/// replayed by OnConnectedToMaster. The room name is built by formatting the room type, server
	/// group number and id.
	/// </summary>
	public void JoinRoom(RoomType type, string id) {
		RoomOptions roomOptions = null;
		string roomName = null;

		this.CurrentRoomType = type;
		this.CurrentRoomId = id;

		if(PhotonNetwork.connectedAndReady == false)
			return;

		roomOptions = new RoomOptions();
		roomOptions.IsVisible = true;
		roomOptions.MaxPlayers = 0;
		roomName = string.Format( Module.gwl<string>( 133109641u ), this.CurrentRoomType, ServerInfo.currentServerInfo.serverGroupNo, this.CurrentRoomId );

		PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default);

		// Listeners are told not-ready until OnJoinedRoom reports true.
		callOnReadyToTalk(false);
	}

	/// <summary>
	/// Marks every tracked view false and our own view true, then marks each present remote player
	/// true, creating a view for them if missing. Views still false are destroyed. For example,
	/// with views for ourselves, A and B but only A still present, B's object is destroyed.
	/// </summary>
	public void RefreshUserList() {
		PhotonPlayer targetPlayer = null;
		PhotonPlayer[] otherPlayerList = null;
		int playerIndex, ownPlayerNo = 0;
		GameObject newUserObj = null;
		PhotonView newPhotonView = null;
		PhotonVoiceSpeaker newSpeaker = null;
		AudioSource newAudioSource = null;

		CompactDictionary<int, bool> removeList = new CompactDictionary<int, bool>();

		foreach(KeyValuePair<int, PhotonView> keyValue in this.photonViewList) {
			removeList.Add(keyValue.Key, false);
		}

		removeList[this.ownView.viewID] = true;

		otherPlayerList = PhotonNetwork.otherPlayers;

		for(playerIndex=0; playerIndex < otherPlayerList.Length; playerIndex++) {
			targetPlayer = otherPlayerList[playerIndex];
			ownPlayerNo = targetPlayer.ID * PhotonNetwork.MAX_VIEW_IDS + 1;

			if(this.photonViewList.ContainsKey(ownPlayerNo)==false) {
				newUserObj = new GameObject(targetPlayer.NickName);
				newUserObj.transform.parent = this.transform;
				newUserObj.transform.localPosition = Vector3.zero;

				newPhotonView = newUserObj.AddComponent<PhotonView>();
				newSpeaker = newUserObj.AddComponent<PhotonVoiceSpeaker>();
				newUserObj.AddComponent<PhotonRPCDelegator>();
				newPhotonView.viewID = ownPlayerNo;

				this.photonViewList.Add(ownPlayerNo, newPhotonView);
				PhotonNetwork.networkingPeer.RegisterPhotonView(newPhotonView);

				// New speakers start at the last volume passed to SetVolume.
				newAudioSource = newSpeaker.GetComponent<AudioSource>();
				newAudioSource.volume = this.savedVolume;
				newAudioSource.enabled = true;

				removeList.Add(ownPlayerNo, true);
			} else {
				removeList[ownPlayerNo] = true;
			}
		}

		foreach(KeyValuePair<int, bool> keyValue in removeList) {
			if(keyValue.Value == false) {
				PhotonView removeView = this.photonViewList[keyValue.Key];
				this.photonViewList.Remove(keyValue.Key);
				UnityEngine.Object.Destroy(removeView.gameObject);
			}
		}

		this.RefreshBlockUser(true);
	}

	/// <summary>
	/// Local blocks always silence a speaker without an RPC. BlackListManager entries silence it
	/// and, if it was playing and sendRpc is set, send an RPC first. Anyone else who was silenced
	/// is re-enabled, with an RPC when sendRpc is set. A nickname that is not numeric skips both
	/// checks and is enabled.
	/// </summary>
	public void RefreshBlockUser(bool sendRpc = true) {
		int playerNo = 0;

		foreach(PhotonView photonView in this.photonViewList.Values) {
			if(photonView == this.ownView)
				continue;

			AudioSource source = photonView.GetComponent<AudioSource>();

			if(int.TryParse(photonView.owner.NickName, out playerNo) == true) {
				if(this.blockedUserList.Contains(playerNo) == true) {
					source.enabled = false;
					continue;
				}

				if(BlackListManager.Contains(playerNo) == true) {
					if(source.enabled == true) {
						if(sendRpc == true)
							this.ownView.RPC(Module.gwl<string>( 2892479973u ), photonView.owner, NetManager.inst.mainPlayer.playerNo);
						source.enabled = false;
					}
					continue;
				}
			}

			if(source.enabled == false) {
				if(sendRpc == true)
					this.ownView.RPC(Module.gwp<string>( 2175460944u ), photonView.owner, NetManager.inst.mainPlayer.playerNo);
				source.enabled = true;
			}
		}
	}

	/// <summary>
	/// Clearing CurrentRoomId keeps OnConnectedToMaster and the join-failure callbacks from
	/// rejoining this room.
	/// </summary>
	public void LeaveCurrentRoom() {
		if(PhotonNetwork.inRoom == false)
			return;

		PhotonNetwork.LeaveRoom();

		this.clearPhotonView();

		this.CurrentRoomId = null;

		callOnReadyToTalk(false);
	}

	/// <summary>
	/// Applies the volume to the existing remote speakers and stores it for speakers created later.
	/// </summary>
	public void SetVolume(float volume) {
		foreach(PhotonView photonView in this.photonViewList.Values) {
			if(photonView != this.ownView) {
				AudioSource source = photonView.GetComponent<AudioSource>();
				source.volume = volume;
			}
		}

		this.savedVolume = volume;
	}

	/// <summary>
	/// Last requested transmit state, reapplied to each new own recorder.
	/// </summary>
	bool savedTransmit = false;
	/// <summary>
	/// When true, disconnect and connection-failure callbacks call ConnectServer again.
	/// </summary>
	bool retryConnect = false;
	/// <summary>
	/// Views tracked by view ID: our own plus one per remote player in the current room.
	/// </summary>
	CompactDictionary<int, PhotonView> photonViewList = new CompactDictionary<int, PhotonView>();
	PhotonView ownView = null;
	PhotonVoiceRecorder ownRecorder = null;
	float savedVolume = 1.0f;
	/// <summary>
	/// Player numbers muted locally, without RPCs; cleared when leaving or rejoining a room.
	/// </summary>
	List<int> blockedUserList = new List<int>();
}
