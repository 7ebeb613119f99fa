/*
 * Reconnects a dropped session as one coroutine whose stages run in order, each waiting on the one
 * before. It sends a mob-field-out request if a socket exists, re-authenticates against the title
 * servers, then requests the character list while gathering avatar packets on the same socket. It
 * either restarts login with the chosen character or shows a failure dialog and logs out. The
 * socket handed back by the auth callback is shared by the packet handler and the list exchange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class NetManager : MonoBehaviour {
	private enum ChannelLoginState : int {
		OK = 0,
		RETURN,
		RAND,
	}

	public enum ReturnType : int {
		Return = 0,
		Revive,
		ReviveItem,
		Retry
	}

	private enum CharaInfoPlayerType : int {
		Unknown = 0,
		Opc = 1,
		Mob = 2
	}

	[Serializable]
	public struct MapSpecialState {
		public bool show_staff_hitpoint;
		public bool force_send_self_collision;
	}

	private enum ReloginState : int {
		Observe = 0,
		WaitInput = 1,
		Relogining = 2
	}

	IEnumerator ReloginInternal() {
		if (this.socketWapper != null) {
			MobfieldOutRequest mobfieldOutRequest = new MobfieldOutRequest();

			this.SendPacket(mobfieldOutRequest, true);
		}

		this.EndAuth();
		CommonUtilBase.CreateConnectDialog();

		// The international server number is used only when world selection is active and the
		// platform forces international servers; otherwise the original server group is restored.
		if ((ChannelSelectWindow.isWorldSelect == true) && (AvabelSetting.Instance.GetDataOnPlatform().ForceSelectInternationalServer == true)) {
			yield return ChannelSelectWindow.OverWriteCurrentServerInfo(ChannelSelectWindow.interNationalServerNo);
		}
		else {
			yield return ChannelSelectWindow.OverWriteCurrentServerInfo(originServerGroupNo);
		}

		TcpSocketWrapper socket = null;

		HostAndPort[] m_info = ServerInfo.currentServerInfo.serverMappingInfoList.GetTitleServerHostArray(true);
		yield return CommonUtilBase.StartCoroutine(CommonApi.AuthLoginTask(new Action<AuthResponse, TcpSocketWrapper>(
			(AuthResponse a, TcpSocketWrapper b) =>
		{
			// This callback is the only place `socket` is assigned.
			socket = b;
		}
		), AccountInfo.inst, m_info, 10f, (GameSystem)FindObjectOfType(typeof(GameSystem))));

		List<ChrAvatar2ResponsePacket> list = new List<ChrAvatar2ResponsePacket>();

		// The handler is subscribed before the list request is sent, so avatar packets that arrive
		// alongside the list response are still collected.
		PacketRecieveHandler chrListHandler = new PacketRecieveHandler((PacketType paketType, ResponsePacket packet) =>
		{
			if (paketType == PacketType.CHR_AVATAR2_RESPONSE) {
				list.Add((ChrAvatar2ResponsePacket)packet);
			}
		}
		);

		socket.packetRecieveEvent += chrListHandler;

		ChrListResponsePacket chrListResponsePacket = null;

		yield return socket.exchangePaketStart<ChrListResponsePacket>((ChrListResponsePacket res, Exception exception) =>
		{
			chrListResponsePacket = res;
			CharacterSelectWindow.m_ChrListResPacket = res;
		}, new ChrListRequestPacket());

		if (chrListResponsePacket != null) {
			byte charaCount = chrListResponsePacket.inChrNum;
			// The wait ends at the first avatar packet per character or at the deadline. For
			// example, with 3 characters and a 5 s limit, it stops when the third packet arrives
			// or after 5 s.
			float waitTime = Time.time + charaAvatarResponseWaitTime;

			yield return new WaitWhile(() => (list.Count < charaCount) && (Time.time < waitTime));
		}

		// Unsubscribing stops later avatar packets from growing the list.
		socket.packetRecieveEvent -= chrListHandler;

		this.EndAuth();
		CommonUtilBase.DeleteConnectDialog();

		// A timeout that leaves fewer avatars than `inChrNum` falls through to the failure dialog.
		if ((chrListResponsePacket != null) && (list.Count >= chrListResponsePacket.inChrNum)) {
			int selectPlayerNo = this.mainPlayer.playerNo;

			// A `playerNo` of 0 falls back to the last login character number.
			if (selectPlayerNo == 0) {
				selectPlayerNo = chrListResponsePacket.inLastLoginCharacterNo;
			}

			ChrListResponsePacket.LoginCharacterInfo loginCharaInfo = Array.Find(chrListResponsePacket.inCharaInfo, item => item.wvw_clone_player_no == selectPlayerNo);

			// A match whose `inCharaNo` is 0 counts as not found, so the search retries by the
			// last login character number.
			if (loginCharaInfo.inCharaNo == 0) {
				loginCharaInfo = Array.Find(chrListResponsePacket.inCharaInfo, item => item.inCharaNo == chrListResponsePacket.inLastLoginCharacterNo);
			}

			ChrAvatar2ResponsePacket chrAvatar2Response = list.Find(item => item.inCharactorNumber == loginCharaInfo.inCharaNo);

			PlayerInfo playerInfo = default(PlayerInfo);

			// The list entry gives base info, which avatar data then overlays when present.
			playerInfo.SetInfo(loginCharaInfo);

			if (chrAvatar2Response != null) {
				playerInfo.SetInfo(chrAvatar2Response);
			}

			yield return StartLoginInternal(playerInfo, true, 0, playerInfo.mapNo, false, true, 0);
		}
		else {
			OkWindowExec okWindow = OkWindowExec.Create(new Action<bool>((bool res) =>
			{
			}
			), StringTable.GetStringTable(StringTable.TableData.ReloginFailedMessage), StringTable.GetStringTable(StringTable.TableData.ReloginFailedTitle));

			// This waits until the window object no longer converts to true, that is, until the
			// dialog is gone, and then logs out.
			yield return new WaitWhile(() => okWindow);

			yield return this.LogoutStart();
		}
	}
}
