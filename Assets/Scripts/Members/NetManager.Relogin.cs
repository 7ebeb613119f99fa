using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// NetManager members of the relogin and loading flow that the first-commit parts call.
/// </summary>
public partial class NetManager : MonoBehaviour
{
	/// <summary>
	/// True while a relogin the player confirmed is running (StartReloginWithConfirmation sets
	/// Relogining, LoginTask returns it to Observe).
	/// </summary>
	private bool isDuringRelogin
	{
		get { return reloginState == ReloginState.Relogining; }
	}

	/// <summary>
	/// A lost connection does not start a relogin while the field is being changed or the game
	/// is being torn down (ReturnToTitleTask marks play invalid).
	/// </summary>
	private bool IsReloginSuppressed()
	{
		return duringFieldChange || SceneManager.invalidGamePlay;
	}

	/// <summary>
	/// The free gacha count is asked for only once the login has finished.
	/// </summary>
	private bool IsFreeGachaCheckEnable()
	{
		return isLogined;
	}

	/// <summary>
	/// True when the field shows no uGUI main UI (the uGUI kit is off while NGUI shows the field, see
	/// UIUtil's NGUI switch), so the NGUI FadeView alone covers the screen.
	/// </summary>
	private bool isFieldUseFadeView()
	{
		return !UGUI.UIManager.instance.gameObject.activeSelf || !MainUIContainer.visible;
	}

	/// <summary>
	/// Opens the loading window unless one is open already.
	/// </summary>
	public void ShowLoadingWindow()
	{
		if (loadingWindow == null)
		{
			CreateLoadingWindow(false);
		}
	}

	/// <summary>
	/// Shows the message; when the player closes it, onClose is called with true.
	/// </summary>
	private void ProcMessageHandler(string message, Action<bool> onClose)
	{
		CommonApiBase.MessageBoxStart(() => onClose(true), message);
	}
}

/// <summary>
/// Server mapping taken from the process mapping reply.
/// </summary>
public partial class NetManager
{
	private static ServerMappingInfoList TranslateToMappingTable(ServerMappingInfo[] infos)
	{
		return new ServerMappingInfoList(infos);
	}
}

/// <summary>
/// World change state (NetManager.NotifyPacketsAndSendActions.cs).
/// </summary>
public partial class NetManager
{
	/// <summary>True while the world being changed to is the world gateway (s_world_id_0).</summary>
	private bool goToWvWWorld;

	/// <summary>Set once the world gateway list has arrived (SettingWvW waits on it).</summary>
	private readonly ArrivalFlag settingWvW = new ArrivalFlag();

	private sealed class ArrivalFlag
	{
		public bool Value { get; private set; }

		public void Publish(bool value)
		{
			Value = value;
		}
	}

	/// <summary>Waits until no login is in progress.</summary>
	private IEnumerator WaitLogin()
	{
		while (isLoginProgress)
		{
			yield return null;
		}
	}
}
