using System.Collections;
using UnityEngine;

/// <summary>The portrait mode part of the field start and the world change steps (ChangeWorld, WvW logins).</summary>
public partial class NetManager
{
	/// <summary>Sets up the portrait mode entry of the field once its effects are loaded.</summary>
	sealed class PortraitWindowSetup
	{
		/// <summary>Shows or removes the portrait chat icon for the current field.</summary>
		public void Init()
		{
			PortraitMode.CheckCreatePortraitIcon();
		}
	}

	readonly PortraitWindowSetup portraitWindow = new PortraitWindowSetup();

	/// <summary>The requests that bring the field up to date after a world change without a reconnect.</summary>
	static class PacketQueue
	{
		/// <summary>Asks again to enter the current map on the current channel.</summary>
		public static void MapPacketSend()
		{
			inst.SendPacket(new MobfieldInRequest(true, false, inst.channelNo, inst.mainPlayer.playerNo, 0), true);
		}

		/// <summary>Asks again for the own character's info (its name among it).</summary>
		public static void UserPacketUpdateSend()
		{
			inst.SendPacket(new ChrInfoRequestPacket(inst.m_seatNo), true);
		}
	}

	/// <summary>The world select window ChangeWorld waits on.</summary>
	ChannelSelectWindow selectWorldWindow;

	/// <summary>Shows the world select window (made from the title's when none is open).</summary>
	IEnumerator _OpenWindow(ChannelSelectWindow window)
	{
		selectWorldWindow = window != null ? window : ChannelSelectWindow.CreateFromTitle();
		selectWorldWindow.gameObject.SetActive(true);
		yield return null;
	}

	/// <summary>Waits until the player leaves the world select window; ServerInfo.currentServerInfo then holds the world chosen.</summary>
	IEnumerator _SelectWorld()
	{
		while (selectWorldWindow)
		{
			yield return null;
		}
		selectWorldWindow = null;
	}

	/// <summary>Downloads the resources of the new world: the download window asks, loads and closes itself.</summary>
	IEnumerator CheckExpansionPackDownload()
	{
		ResourceDownload download = ResourceDownload.Create();
		while (download)
		{
			yield return null;
		}
	}

	/// <summary>Reads the settings again (they carry the app versions the servers accept) before a gateway login.</summary>
	IEnumerator CheckAppVersion(int playerNo, bool isCheckAppVersion)
	{
		if (!isCheckAppVersion)
		{
			yield break;
		}
		yield return CommonUtil.CheckAvabelSettingTask(null, false);
	}

	/// <summary>
	/// Connects again after a world move: to the WvW server (LoginTask), back to the original
	/// server (the lobby's gateway), or to the world now in ServerInfo.currentServerInfo.
	/// taskTitle and subTitle word the task; the logins' own connect dialog and loading window
	/// show its progress.
	/// </summary>
	IEnumerator CommonReconnectWvwWServer(string taskTitle, string subTitle, bool isLogin, int playerNo, bool isFromTitle, bool isAvaUpdate, int requestChannel = 0, bool isToOriginalServer = false, bool isToWvWServer = false)
	{
		if (isToWvWServer)
		{
			yield return LoginTask(playerNo, isLogin, requestChannel, isAvaUpdate, false);
			yield break;
		}
		if (isToOriginalServer)
		{
			ServerInfo gateway = LobbySceneManager.lobbyModelStore.GetLobbyModel().gateway;
			if (gateway != null)
			{
				yield return ChannelSelectWindow.OverWriteCurrentServerInfo(gateway.serverGroupNo);
			}
		}
		yield return StartLoginInternal(null, isLogin, requestChannel, 0, isAvaUpdate, false, 0);
	}
}
