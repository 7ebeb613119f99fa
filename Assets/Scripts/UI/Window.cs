/// <summary>Settings of the windows WindowManager opens.</summary>
public class Window
{
	/// <summary>What a click on the ray blocker behind a window does.</summary>
	public enum RayBlockerClickType
	{
		RAYBLOCKER_NONE,
		RAYBLOCKER_DESTROY_WINDOW,
		RAYBLOCKER_DESTROY_WINDOW_WITH_WAIT,
	}
}
