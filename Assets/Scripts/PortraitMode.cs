/*
 * Runs a temporary portrait-orientation chat screen. A coroutine started in Awake can first ask
 * for consent, then rotates to portrait, rescales both UI roots and spawns the chat window. It
 * waits until that window is destroyed, then restores landscape and destroys its own object.
 * Update destroys the window once login is lost, and EndPortrait does so on request; either one
 * ends that wait. The static helpers show or hide the portrait chat menu icon for the current
 * field by checking comma-separated field numbers in constant data.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 姐Portreitw捰L[h
/// </summary>
public class PortraitMode : MonoBehaviour
{
	#region SerializeField
	#endregion // SerializeField

	#region Public
	public static PortraitMode instance { get; set; }

	public PortraitChatWindow chatWindow { get; protected set; }
	public PortraitControlPad controlPad { get; protected set; }

	/// <summary>
	/// Write-only: resets the control pad before showing or hiding the chat window's visible root,
	/// and skips either part that has not been created yet.
	/// </summary>
	public bool visible
	{
		set
		{
			if (controlPad)
				controlPad.Reset();

			if (chatWindow)
				chatWindow.visibleRoot.SetActive(value);
		}
	}
	#endregion // Public

	#region Private, Protected
	protected static readonly string FirstTimePrefsKey;
	protected static readonly string PermitFieldNoKey;
	protected static readonly string IgnoreLobbyFieldNoKey;

	/// <summary>
	/// ShindȳޥOɕKv͢cidɌʂ鎞͒KvΏяC)
	/// </summary>
	private static int landscapeUIRootHeight = -1;

	protected virtual void Awake()
	{
		// Keeps the object, and the StartPortrait coroutine running on it, alive across scene
		// loads until StartPortrait destroys it.
		DontDestroyOnLoad(gameObject);
		StartCoroutine(StartPortrait());
	}

	protected virtual void Update()
	{
		if (!chatWindow)
			return;

		if (NetManager.inst &&
			NetManager.inst.isLogin)
			return;

		// Destroying the window when NetManager is missing or not logged in ends the wait loop in
		// StartPortrait, which then restores landscape.
		Destroy(chatWindow.gameObject);
	}

	/// <summary>
	/// tBgJnp
	/// </summary>
	/// <returns></returns>
	protected IEnumerator StartWindow()
	{
		// -1 means not yet captured. The field is static, so the landscape height is captured once
		// and survives across instances for EndWindow to restore.
		if (landscapeUIRootHeight < 0)
			landscapeUIRootHeight = GameSystemBase.UIRoot.manualHeight;

		UIManager.MainUIVisible = false;

		yield return null;

		Screen.orientation = ScreenOrientation.Portrait;

		// Gives the orientation change time to take effect before resolution and UI root sizes are
		// recalculated.
		yield return new WaitForSeconds(0.5f);

		// Off iPhone, reapplies the saved screen size preference, falling back to the device
		// default type.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			var res = ScreenResolution.GetDefaultScreenSizeType();
			var ss = PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, (int)(res));
			ScreenResolution.SetResolution((ScreenResolution.ScreenSizeType)ss);

			yield return null;
		}

		// Scales the landscape height by the portrait aspect ratio. For example, 720 with a
		// 1920x1080 portrait device gives 720*1920/1080 = 1280, rounded up.
		GameSystemBase.UIRoot.manualHeight = Mathf.CeilToInt((float)(landscapeUIRootHeight * ScreenResolution.PortraitDeviceScreenHeight) / (float)ScreenResolution.PortraitDeviceScreenWidth);
		GameSystemBase.staticUIRoot.manualHeight = Mathf.CeilToInt((float)(landscapeUIRootHeight * ScreenResolution.PortraitDeviceScreenHeight) / (float)ScreenResolution.PortraitDeviceScreenWidth);

		yield return null;
	}

	protected IEnumerator EndWindow()
	{
		ScreenRotationSetting rotSetting = new ScreenRotationSetting();
		var isAutoRot = rotSetting.GetAutoRotation();
		var nextOrienation = ScreenOrientation.LandscapeLeft;

		// Returns to LandscapeRight only when auto-rotation is enabled and the device is
		// physically held that way; otherwise it uses LandscapeLeft.
		if (isAutoRot &&
			Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			nextOrienation = ScreenOrientation.LandscapeRight;
		}

		Screen.orientation = nextOrienation;

		yield return new WaitForSeconds(0.5f);

		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			var res = ScreenResolution.GetDefaultScreenSizeType();
			var ss = PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, (int)(res));
			ScreenResolution.SetResolution((ScreenResolution.ScreenSizeType)ss);

			yield return null;
		}

		// AutoRotation is set one frame after the fixed landscape orientation, so the rotation
		// back happens first.
		if (isAutoRot)
		{
			yield return null;

			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		GameSystemBase.UIRoot.manualHeight = landscapeUIRootHeight;
		GameSystemBase.staticUIRoot.manualHeight = landscapeUIRootHeight;

		yield return null;

		// The main UI reappears only after the root heights are restored.
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// tHg؂ւ
	/// </summary>
	protected virtual IEnumerator StartPortrait()
	{
		// Waits for the remark window to finish closing before anything else runs.
		yield return GameSystem.inst.remark_window.CloseAndWait();

		if (PlayerPrefs.GetInt(FirstTimePrefsKey, 0) == 0)
		{
			var isOkay = false;

			var okWnd = OkWindowExec.Create(
						(res) => { isOkay = res; },
						StringTable.GetStringTable(StringTable.TableData.POPUP_INFORMATION),
						StringTable.GetStringTable(StringTable.TableData.POPUP_PORTRAITMODE_FIRST));

			// okWnd tests false once the popup is destroyed; by then the callback has set isOkay.
			while (okWnd)
				yield return null;

			// Declining destroys the object without rotating, and the flag stays unset, so the
			// prompt appears again next time.
			if (!isOkay)
			{
				Destroy(gameObject);
				yield break;
			}

			PlayerPrefs.SetInt(FirstTimePrefsKey, 1);
		}

		yield return StartWindow();

		var go = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, "UI/Portrait_Mode/PortraitControlWindow", false);

		chatWindow = go.GetComponent<PortraitChatWindow>();
		controlPad = chatWindow.controlPad;

		// Blocks until the window is destroyed, either by Update or by EndPortrait.
		while (chatWindow)
			yield return null;

		yield return EndWindow();

		MenuIconManagerBase.IconReposition();
		Destroy(gameObject);
	}

	/// <summary>
	/// t[hjJnp
	/// </summary>
	public virtual void EndPortrait()
	{
		if (chatWindow)
			Destroy(chatWindow.gameObject);
	}
	#endregion // Private, Protected

	#region Static
	#region Public
	/// <summary>
	/// \aŸɂόꍇ͒΍ݒLAC
	/// thoCpHȂ悤ɂȂĂ܂B(UIӂ̎Ԃɓ悤Ȑݒ肢鎖ɂȂ炸˔),Ԃ̓ICNɕ\鎖B(PPCMIopP)
	/// </summary>
	public static void CheckCreatePortraitIcon()
	{
		if (NetManager.inst &&
			NetManager.inst.isLogin)
		{
			// Only runs while logged in, and only when the channel's field is found in field data.
			var element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
			if (element != null)
				CheckCreatePortraitIcon(element);
		}
	}

	/// <summary>
	/// CpLmFēOAIR\sB
	/// </summary>
	/// <param name="element"></param>
	public static void CheckCreatePortraitIcon(FieldElement element)
	{
		var isShow = false;

		// The icon is always hidden when the enable setting is off. Otherwise NORMAL fields show
		// it only if listed under IgnoreLobbyFieldNoKey, and other field types only if listed
		// under PermitFieldNoKey.
		if (!CommonApi.LoadPortraitChatIconEnable())
			isShow = false;
		else if (element.field_type == FieldType.NORMAL)
			isShow = CheckIgnoreLobbyFieldNo(element.field_no);
		else
			isShow = CheckPermitFieldNo(element.field_no);

		if (isShow)
			MenuIconExec.AddIcon(MenuIconDatas.IconKind.PortraitChat);
		else
			MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.PortraitChat);
	}
	#endregion // Public

	#region Private, Protected
	/// <summary>
	/// ۰޲ނ̭Żނĕ\Ȃł͔Tif)
	/// </summary>
	/// <param name="fieldNo"></param>
	/// <returns></returns>
	protected static bool CheckIgnoreLobbyFieldNo(int fieldNo)
	{
		var ignore = GlobalResources.GLOBAL_RESOURCES.constData.Find(IgnoreLobbyFieldNoKey);
		if (ignore != null)
		{
			var buf = 0;
			// Only the first value string is read, and non-numeric entries are skipped. For
			// example, "101,,abc,205" with fieldNo 205 returns true. A missing constant entry
			// returns false.
			var split = ignore.value[0].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < split.Length; i++)
			{
				if (int.TryParse(split[i], out buf))
				{
					if (buf == fieldNo)
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// \fnoȃCNɕ\œ;
	/// </summary>
	/// <param name="fieldNo"></param>
	/// <returns></returns>
	protected static bool CheckPermitFieldNo(int fieldNo)
	{
		// Same parsing as CheckIgnoreLobbyFieldNo, but against the permit list key.
		var permit = GlobalResources.GLOBAL_RESOURCES.constData.Find(PermitFieldNoKey);
		if (permit != null)
		{
			var buf = 0;
			var split = permit.value[0].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < split.Length; i++)
			{
				if (int.TryParse(split[i], out buf))
				{
					if (buf == fieldNo)
						return true;
				}
			}
		}

		return false;
	}
	#endregion // Private, Protected
	#endregion //Static
}
