/*
 * Logs into the WvW server and prepares the WvW field. LoginTask points the current server info at
 * the WvW server and authenticates a socket. It then requests the character list while collecting
 * avatar packets until every character's avatar has arrived or a timeout passes. Next it either
 * shows an error and logs out, or builds a PlayerInfo and passes it to StartLoginInternal.
 * SetupWvWFieldTask adjusts the menu icons, looks up which force owns the current field and
 * creates that field's force objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// ネットワーク処理
/// </summary>
public partial class NetManager  : MonoBehaviour
{
	private struct HostChangeInfo
	{
		public int loginServerGroupNo;
		public void SetServerGroupNo(int srvNo,int chan)
		{
			// A group number of zero is ignored, so the previously stored value stays.
			if (srvNo == 0) return;

			// Numbers other than the international or origin group are also ignored, leaving
			// loginServerGroupNo unchanged.
			if (srvNo == ChannelSelectWindow.interNationalServerNo || srvNo == NetManager.originServerGroupNo)
			{
				loginServerGroupNo = srvNo;
			}
		}
	}

	/// <summary>
	/// WvWフィールドのメニューアイコンと勢力オブジェクトの設定
	/// </summary>
	private IEnumerator SetupWvWFieldTask()
	{
		int wvw_force_type;

		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
		{
			// In this mode all icons are removed and no WvW icons are added.
			if (PlannerSetting.instance.isWvWASFMode)
			{
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.All);
			}
			else
			{
				if (MenuIconManagerBase.inst)
				{
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Achieve);
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Mail);
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Apply);
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Quest);
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.HomeReturn);
				}

				var lobbyFieldNo = GlobalResources.GLOBAL_RESOURCES.wvwFieldData.GetLobbyRoomFieldNo((int)mainPlayer.teamType);
				// The return icon is only needed away from the team's lobby room. Inside the lobby
				// an existing one is removed.
				if (channelFieldNo != lobbyFieldNo)
				{
					MenuIconExec.AddIcon(MenuIconDatas.IconKind.WvWReturn);
				}
				else if (MenuIconManagerBase.inst && MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.WvWReturn))
				{
					MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.WvWReturn);
				}
				MenuIconExec.AddIcon(MenuIconDatas.IconKind.WvWCircumstances);
			}

			if (FriendManager.m_inst)
			{
				FriendManager.m_inst.ApplyListReset();
			}

			// 現在のフィールドの勢力を取得
			wvw_force_type = 0;
			// wvw_force_type stays 0 when no area matches channelFieldNo. If several match, the
			// last one in the array wins.
			yield return CommonApi.WvWGetAreaInfo(wvw_area_infos => {
				Array.ForEach(wvw_area_infos, item => {
					if (item.field_no == channelFieldNo)
					{
						wvw_force_type = item.force_no;
					}
				});
			});

			InstallationWeapon.InstallationWeaponExec.InitBoarding();
			yield return SceneManager.wvwForceObjectManager.CreateForceObjectTask(channelFieldNo, wvw_force_type);
		}
		else
		{
			// Outside a WvW world, both WvW-specific icons are cleared, but only when an icon
			// manager exists.
			if (MenuIconManagerBase.inst)
			{
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.WvWReturn);
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.WvWCircumstances);
			}
		}
	}

	/// <summary>
	/// WvWサーバへのログイン
	/// </summary>
	/// <param name="playerNo">使用キャラクター番号（0の場合は最後に入ったキャラクター）</param>
	private IEnumerator LoginTask(
		int playerNo,
		bool isLogin,
		int requestChannel,
		bool isAvaUpdate,
		bool isCheckAppVersion
	)
	{
		// サーバ内register化
		CommonUtilBase.CreateConnectDialog();
		yield return ChannelSelectWindow.OverWriteCurrentServerInfo(GameConstants.WvWServerNo);

		// ログイン認証通信開始
		TcpSocketWrapper socket = null;
		HostAndPort[] hostArray = ServerInfo.currentServerInfo.serverMappingInfoList.GetTitleServerHostArray(true);
		yield return CommonUtilBase.StartCoroutine(CommonApi.AuthLoginTask(
			(result, newSocket) => {
				socket = newSocket;
			},
			AccountInfo.inst,
			hostArray,
			10.0f,
			(GameSystem)GameObject.FindObjectOfType(typeof(GameSystem))
		));

		// キャラクタ一覧通信開始
		List<ChrAvatar2ResponsePacket> chrAvatar2PacketList = new List<ChrAvatar2ResponsePacket>();
		// The handler is attached before the list request is sent, so avatar packets that arrive
		// alongside the list response are captured too.
		PacketRecieveHandler avatarHandler = (paketType, packet) => {
			if (paketType == PacketType.CHR_AVATAR2_RESPONSE)
			{
				chrAvatar2PacketList.Add((ChrAvatar2ResponsePacket)packet);
			}
		};
		socket.packetRecieveEvent += avatarHandler;
		ChrListResponsePacket charaListResponse = null;
		yield return socket.exchangePaketStart<ChrListResponsePacket>((res, exception) => {
			charaListResponse = res;
			// キャラ一覧の内容を取っておく。
			CharacterSelectWindow.m_ChrListResPacket = res;
		}, new ChrListRequestPacket());

		// アバター情報の受信待ち
		if (charaListResponse != null)
		{
			var charaCount = charaListResponse.inChrNum;
			var waitTime = Time.time + charaAvatarResponseWaitTime;
			// For example, with inChrNum 3 this waits until three avatar packets arrive or
			// charaAvatarResponseWaitTime seconds elapse, whichever comes first.
			yield return new WaitWhile(() => chrAvatar2PacketList.Count < charaCount && Time.time < waitTime);
		}

		// The handler is detached before EndAuth, so no later packets modify the list.
		socket.packetRecieveEvent -= avatarHandler;
		EndAuth();
		CommonUtilBase.DeleteConnectDialog();

		// キャラクター情報が揃わなかった場合はログアウト
		if (charaListResponse == null || chrAvatar2PacketList.Count < charaListResponse.inChrNum)
		{
			var okWindow = OkWindowExec.Create(
				(res) => { },
				StringTable.GetStringTable(StringTable.TableData.WvWLoginError),
				StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle)
			);
			// A destroyed Unity object evaluates as false, so this waits until the window is
			// closed.
			yield return new WaitWhile(() => okWindow);
			yield return LogoutStart();
			yield break;
		}

		// キャラクター情報
		if (playerNo == 0)
		{
			// A playerNo of 0 selects the character that logged in last.
			playerNo = charaListResponse.inLastLoginCharacterNo;
		}
		var selectedCharaInfo = Array.Find(charaListResponse.inCharaInfo, item => item.inCharaNo == playerNo);
		var chrAvatar2 = chrAvatar2PacketList.Find(item => item.inCharactorNumber == playerNo);
		var loginPlayer = new PlayerInfo();
		loginPlayer.SetInfo(selectedCharaInfo);
		// Avatar data is optional. When present, it is applied after the base character info.
		if (chrAvatar2 != null)
		{
			loginPlayer.SetInfo(chrAvatar2);
		}

		// ログイン通信開始
		yield return StartLoginInternal(loginPlayer, isLogin, requestChannel, loginPlayer.mapNo, isAvaUpdate, isCheckAppVersion, 0);
	}
}
