using System;

public partial class UIUtil
{
	/// <summary>
	/// A modal message box: msg with detail on the line below; onClose runs when it is closed.
	/// </summary>
	public static void ShowMessage(string msg, Action onClose, string detail)
	{
		CommonApiBase.MessageBoxStart(onClose, string.Empty, msg + "\n" + detail, true);
	}

	/// <summary>
	/// Puts up NetManager's loading window; msgLevel above 0 also shows its tip line (for the
	/// player's level), 0 shows the bar alone.
	/// </summary>
	public static void LoadingWindowActivate(int msgLevel)
	{
		NetManager.inst.CreateLoadingWindow(msgLevel > 0);
	}

	/// <summary>Takes down the loading window LoadingWindowActivate put up.</summary>
	public static void LoadingWindowDeactivate()
	{
		NetManager.inst.DestroyLoadingWindow();
	}

	/// <summary>A message of three parts, one after the other.</summary>
	public static string GetMessageOut3(string first, string second, string third)
	{
		return first + second + third;
	}

	/// <summary>
	/// The UI position of a screen point: the field labels hang under an anchor at the screen's
	/// lower-left corner with one unit per pixel, so it is the point with its depth dropped.
	/// </summary>
	public static UnityEngine.Vector3 ScreenToUIPosition(UnityEngine.Vector3 screenPos)
	{
		return new UnityEngine.Vector3(screenPos.x, screenPos.y, 0f);
	}
}
