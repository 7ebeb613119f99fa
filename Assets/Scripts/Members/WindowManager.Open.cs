using UnityEngine;

public partial class WindowManager
{
	/// <summary>
	/// Opens the window T from its prefab, named after the class, in the main base prefab folder,
	/// and returns its T (added when the prefab lacks one).
	/// </summary>
	public static T OpenWindow<T>() where T : Component
	{
		GameObject obj = CommonApiBase.CreateUi(GlobalResources.MAINBASE_PREFAB_PATH + typeof(T).Name);
		T window = obj.GetComponent<T>();
		return window != null ? window : obj.AddComponent<T>();
	}
}
