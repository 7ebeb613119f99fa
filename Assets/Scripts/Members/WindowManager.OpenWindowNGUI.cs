using UnityEngine;

public partial class WindowManager
{
	/// <summary>
	/// Opens an NGUI window from its prefab path under the UI root; is_append lets several of the
	/// kind be open. The ray blocker and help button settings belong to the window's prefab.
	/// </summary>
	public static GameObject OpenWindowNGUI(string path, bool is_permanent, bool immediate, Window.RayBlockerClickType rayblocker_click, bool isUnLockWindow, bool is_raycast, bool is_append, bool is_addHelpButton)
	{
		GameObject window = CommonApiBase.CreateUi(path, is_append);
		if (is_permanent)
		{
			Object.DontDestroyOnLoad(window);
		}
		return window;
	}
}
