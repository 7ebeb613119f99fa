using UnityEngine;

/// <summary>
/// 表示解像度: the device's own screen size and the lowered render sizes the graphics option
/// offers. Sizes read here are device pixels, whatever render size is set.
/// </summary>
public static class ScreenResolution
{
	/// <summary>
	/// Render size choices. The option window cycles through the first three in this order;
	/// HIGH_PERFORMANC is the device's full size.
	/// </summary>
	public enum ScreenSizeType
	{
		NORMAL,
		SIZE_960x540,
		SIZE_320x180,
		HIGH_PERFORMANC,
	}

	/// <summary>Device screen width in the current orientation.</summary>
	public static int DeviceScreenWidth
	{
		get { return Display.main.systemWidth; }
	}

	/// <summary>Device screen height in the current orientation.</summary>
	public static int DeviceScreenHeight
	{
		get { return Display.main.systemHeight; }
	}

	public static int LandscapeDeviceScreenWidth
	{
		get { return Mathf.Max(DeviceScreenWidth, DeviceScreenHeight); }
	}

	public static int LandscapeDeviceScreenHeight
	{
		get { return Mathf.Min(DeviceScreenWidth, DeviceScreenHeight); }
	}

	public static int PortraitDeviceScreenWidth
	{
		get { return Mathf.Min(DeviceScreenWidth, DeviceScreenHeight); }
	}

	public static int PortraitDeviceScreenHeight
	{
		get { return Mathf.Max(DeviceScreenWidth, DeviceScreenHeight); }
	}

	/// <summary>The screen's safe area in device pixels (the engine gives it in render pixels).</summary>
	public static Rect safeArea
	{
		get
		{
			Rect area = Screen.safeArea;
			if (Screen.width <= 0 || Screen.height <= 0)
			{
				return area;
			}
			float scaleX = (float)DeviceScreenWidth / Screen.width;
			float scaleY = (float)DeviceScreenHeight / Screen.height;
			return new Rect(area.x * scaleX, area.y * scaleY, area.width * scaleX, area.height * scaleY);
		}
	}

	/// <summary>Web views are laid over the device screen, not the render target.</summary>
	public static int GetScreenWidthForWebView()
	{
		return DeviceScreenWidth;
	}

	public static int GetScreenHeightForWebView()
	{
		return DeviceScreenHeight;
	}

	/// <summary>Only Android lets the render size be lowered below the device size.</summary>
	public static bool IsEnableScreenSizeSetting()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static ScreenSizeType GetDefaultScreenSizeType()
	{
		return ScreenSizeType.NORMAL;
	}

	/// <summary>Sets the render size of a choice, keeping the device's aspect.</summary>
	public static void SetResolution(ScreenSizeType type)
	{
		SetResolution(GetScreenHeight(type, DeviceScreenWidth, DeviceScreenHeight));
	}

	/// <summary>Sets the render height; the width follows the device's aspect.</summary>
	public static void SetResolution(int height)
	{
		int width = Mathf.RoundToInt((float)height * DeviceScreenWidth / DeviceScreenHeight);
		Screen.SetResolution(width, height, Screen.fullScreen);
	}

	/// <summary>Back from portrait: the saved render size, laid out for the landscape screen.</summary>
	public static void ResetScreenSizeLandScape()
	{
		ScreenSizeType type = ScreenSizeType.HIGH_PERFORMANC;
		if (IsEnableScreenSizeSetting())
		{
			type = (ScreenSizeType)PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, (int)GetDefaultScreenSizeType());
		}
		int width = LandscapeDeviceScreenWidth;
		int height = LandscapeDeviceScreenHeight;
		int renderHeight = GetScreenHeight(type, width, height);
		Screen.SetResolution(Mathf.RoundToInt((float)renderHeight * width / height), renderHeight, Screen.fullScreen);
	}

	/// <summary>
	/// Render height of a choice for a screen of the given size. A named size sets the screen's
	/// short side (960x540 gives 540 on a landscape screen); it never goes above the device size.
	/// </summary>
	private static int GetScreenHeight(ScreenSizeType type, int width, int height)
	{
		int shortSide;
		switch (type)
		{
		case ScreenSizeType.SIZE_960x540:
			shortSide = 540;
			break;
		case ScreenSizeType.SIZE_320x180:
			shortSide = 180;
			break;
		default:
			return height;
		}

		int deviceShortSide = Mathf.Min(width, height);
		if (shortSide >= deviceShortSide)
		{
			return height;
		}
		return Mathf.RoundToInt((float)height * shortSide / deviceShortSide);
	}
}
