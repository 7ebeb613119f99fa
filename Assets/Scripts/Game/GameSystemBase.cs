using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State shared by the whole game that GameSystem (the persistent manager object) derives from:
/// the UI root and its anchors, server and application versions, platform flags, notification
/// settings and the progress counters the boot screen shows.
/// </summary>
public class GameSystemBase : MonoBehaviour
{
	/// <summary>Steps the field scene's UI goes through after loading, in order.</summary>
	public enum sceneInitState
	{
		MAIN_UI,
		INIT_MENUWINDOW,
		Complete,
	}

	// PlayerPrefs keys of the option window's settings.
	public const string SAVE_KEY_DROP_DISPLAY = "SAVE_KEY_DROP_DISPLAY";
	public const string SAVE_KEY_RAID_NOTIFY = "SAVE_KEY_RAID_NOTIFY";
	public const string SAVE_KEY_GUERRILLA_NOTIFY = "SAVE_KEY_GUERRILLA_NOTIFY";
	public const string SAVE_KEY_SIEGE_NOTIFY = "SAVE_KEY_SIEGE_NOTIFY";
	public const string SAVE_KEY_INSPECTION_DISP = "SAVE_KEY_INSPECTION_DISP";
	public const string USER_PUSH_NOTIFY_RECEIVE_TYPE = "USER_PUSH_NOTIFY_RECEIVE_TYPE";
	public const string SHOW_QUEST_INFO_ICON = "SHOW_QUEST_INFO_ICON";
	public const string SHOW_QUEST_ICON = "SHOW_QUEST_ICON";
	public const string SHOW_EMO_ICON = "SHOW_EMO_ICON";
	public const string SHOW_PORTRAIT_CHAT_ICON = "SHOW_PORTRAIT_CHAT_ICON";
	public const string SHOW_HOME_RETURN_ICON = "SHOW_HOME_RETURN_ICON";
	public const string SAVE_NPC_MONSTER_NAME = "SAVE_NPC_MONSTER_NAME";
	public const string SAVE_PHOTOGRAPHING_NOTIFICATION_LOG = "SAVE_PHOTOGRAPHING_NOTIFICATION_LOG";
	public const string SAVE_SHUTTER_SOUND = "SAVE_SHUTTER_SOUND";

	public static GameSystemBase base_inst;

	public static UIRoot uiRoot;
	private static UIRoot m_staticUIRoot;

	public static UIAnchor anchorBottomLeft;
	public static UIAnchor anchorParty;
	public static UIAnchor anchorCenter;
	public static UIAnchor npcNameAnchor;
	public static UIAnchor mobNameAnchor;

	public static Camera TargetCamera;

	public static bool DevelopFlag = Debug.isDebugBuild;
	public static bool EnableDebugLog = Debug.isDebugBuild;
	public static bool isDevelopServer;
	public static bool isUnderReview;
	public static bool isOldVerServer;
	public static bool isInitFinished;
	public static bool isOverlayed;

	public static string appliVersion = Application.version;
	public static string serverVersion;
	public static string clientcompatibleServerVersion;

	public static bool GoogleSpecialFlag;
	public static bool IsEnableGooglePlus;
	public static bool IsEnablePushNotifications;

	public static bool NotifyEnable = true;
	public static bool RaidNotifyEnable = true;
	public static bool GuerrillaNotifyEnable = true;
	public static bool SiegeNotifyEnable = true;
	public static bool InspectionDispEnable = true;

	// Boot progress: the loading bar adds these to the init task's own counts.
	public static int currentProgress;
	public static int totalProgress;
	public static int currentShaderProgress;
	public static int totalShaderProgress;

	/// <summary>Server mappings reached only through optional (non-title) entries.</summary>
	public static List<ServerMappingInfo> OptionalServerMapping = new List<ServerMappingInfo>();

	private static sceneInitState m_sceneInitState = sceneInitState.MAIN_UI;

	public static UIRoot UIRoot
	{
		get { return uiRoot; }
	}

	/// <summary>The UI root that stays across scenes (GameConstants.STATIC_UI_ROOT_PATH).</summary>
	public static UIRoot staticUIRoot
	{
		get
		{
			if (m_staticUIRoot == null)
			{
				GameObject root = GameObject.Find(GameConstants.STATIC_UI_ROOT_PATH);
				m_staticUIRoot = (root != null) ? root.GetComponent<UIRoot>() : uiRoot;
			}
			return m_staticUIRoot;
		}
	}

	public static UIAnchor AnchorBottomLeft { get { return anchorBottomLeft; } }
	public static UIAnchor AnchorParty { get { return anchorParty; } }
	public static UIAnchor AnchorCenter { get { return anchorCenter; } }
	public static UIAnchor NPCNameAnchor { get { return npcNameAnchor; } }

	/// <summary>Height of the UI root in UI units (the root's active height).</summary>
	public static float UIRootHeight
	{
		get
		{
			UIRoot root = (uiRoot != null) ? uiRoot : staticUIRoot;
			return (root != null) ? root.activeHeight : Screen.height;
		}
	}

	/// <summary>Width of the UI root in UI units: the height scaled by the screen's aspect.</summary>
	public static float UIRootWidth
	{
		get { return UIRootHeight * Screen.width / Mathf.Max(1, Screen.height); }
	}

	public static SystemLanguage Language
	{
		get { return Application.systemLanguage; }
	}

	public static bool IsGoogleplayPlatform
	{
		get { return Application.platform == RuntimePlatform.Android; }
	}

	// Distribution the build was made for; set at start-up by the platform plugin.
	public static bool IsOnesCompanyPlatform;
	public static bool isNorvelinPlatformApp;
	public static bool isAndroidTV;

	public static bool IsAndroidTVPlatform()
	{
		return IsGoogleplayPlatform && isAndroidTV;
	}

	/// <summary>Converts a screen position to a position on the UI root (origin at the centre).</summary>
	public static Vector3 GetPositionOnUIRoot(Vector3 screenPos)
	{
		float scale = UIRootHeight / Mathf.Max(1, Screen.height);
		return new Vector3((screenPos.x - Screen.width * 0.5f) * scale, (screenPos.y - Screen.height * 0.5f) * scale, 0f);
	}

	public static bool isEnableInit(sceneInitState state)
	{
		return m_sceneInitState == state;
	}

	public static bool IsSceneInitState(sceneInitState state)
	{
		return m_sceneInitState == state;
	}

	/// <summary>Moves the scene's UI initialisation on to the next step.</summary>
	public static void ProgInitSceneState()
	{
		if (m_sceneInitState < sceneInitState.Complete)
		{
			m_sceneInitState++;
		}
	}

	/// <summary>Starts the step sequence again for a newly loaded field scene.</summary>
	public static void ResetInitSceneState()
	{
		m_sceneInitState = sceneInitState.MAIN_UI;
	}
}
