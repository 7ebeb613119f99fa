/*
 * Entry scene for the client. A static constructor builds the staging server description with four
 * title-server mappings, and the Start coroutine prepares the device before loading the next
 * scene. On Android, iPhone, Windows and WSA players it fixes the frame rate at 30 and sets
 * orientation from the saved auto-rotation setting. Outside develop mode it also applies the
 * device locale to the string table and resets the dynamic font cache. It then falls back to the
 * public server if none is chosen, leaves full screen, waits one second, resets the landscape
 * resolution and loads the next scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class SceneStart : MonoBehaviour
{
	static public ServerInfo publicServerInfoStaging;

	/// <summary>
	/// Runs once before SceneStart is first used. All four mappings share group 100 and use ports
	/// counting down from the base: 32000, 32099, 32098 and 32097.
	/// </summary>
	static SceneStart()
	{
		int serverGroubNoStaging = 100;
		int portBase = 32000;

		publicServerInfoStaging = new ServerInfo(false, serverGroubNoStaging, Module.gwp<string>(3341580974u), Module.gwm<string>(1589348052u), portBase, Module.gwl<string>(620507681u), Module.gwn<string>(342325187u), GameConstants.webAPIHttpHostPubJp, null);
		publicServerInfoStaging.ProxyResourceServerDataUrlFormat = Module.gwm<string>(851396863u);
		publicServerInfoStaging.semiDevelopServer = true;    // @change いわゆる Proxy が見れない環境から暫定的にCデータを参照できるようにする

		ServerInfo servInfo = publicServerInfoStaging;
		ServerMappingInfoList serverMappingInfoList = new ServerMappingInfoList();

		serverMappingInfoList.Add(new ServerMappingInfo
		{
			serverGroupNo = serverGroubNoStaging,
			connect_url = Module.gwl<string>(2320227206u),
			connection_port = portBase,
			is_title_server = true,
		});
		serverMappingInfoList.Add(new ServerMappingInfo
		{
			serverGroupNo = serverGroubNoStaging,
			connect_url = Module.gwm<string>(4229674946u),
			connection_port = portBase + 99,
			is_title_server = true,
		});
		serverMappingInfoList.Add(new ServerMappingInfo
		{
			serverGroupNo = serverGroubNoStaging,
			connect_url = Module.gwm<string>(2817515127u),
			connection_port = portBase + 98,
			is_title_server = true,
		});
		serverMappingInfoList.Add(new ServerMappingInfo
		{
			serverGroupNo = serverGroubNoStaging,
			connect_url = Module.gwm<string>(1497351680u),
			connection_port = portBase + 97,
			is_title_server = true,
		});
		// servInfo refers to the same object as publicServerInfoStaging, so the mapping list ends
		// up on the static staging entry.
		servInfo.serverMappingInfoList = serverMappingInfoList;
	}


	IEnumerator Start()
	{
		bool isTargetPlatform = Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.WSAPlayerX86
			|| Application.platform == RuntimePlatform.WSAPlayerX64
			|| Application.platform == RuntimePlatform.WSAPlayerARM;

		if (isTargetPlatform)
		{
			Application.targetFrameRate = 30;

			ScreenRotationSetting setting = new ScreenRotationSetting();
			if (setting.GetAutoRotation() == true)
			{
				// A portrait screen is first moved to LandscapeLeft and given one frame before
				// auto-rotation is enabled, so rotation starts from landscape.
				if (Screen.orientation == ScreenOrientation.Portrait)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					yield return null;
				}
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
			else
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}

		if (isTargetPlatform && GameSystemBase.DevelopFlag == false)
		{
			LanguageType languageType = CommonUtilBase.GetTerminalLocale();

			StringTable.SetLanguageType(languageType);
			NguiDynamicFontController.Init();
			NguiDynamicFont.ClearCache();
		}

		// A server already chosen elsewhere is kept, and only an unset one falls back to the
		// public server.
		if (ServerInfo.currentServerInfo == null)
		{
			ServerInfo.currentServerInfo = GameConstants.PublicServerInfo;
		}
		yield return null;

		// Leaving full screen gets its own frame before the one-second wait and the resolution
		// reset below.
		if (Screen.fullScreen == true)
		{
			Screen.fullScreen = false;
			yield return null;
		}
		yield return new WaitForSeconds(1f);

		ScreenResolution.ResetScreenSizeLandScape();

		AsyncOperation guard = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Module.gwp<string>(510668984u));
		yield return guard;
		yield break;
	}
}
