using UnityEngine;

/// <summary>
/// 破棄されたときにイベントを通知するボタン。
/// </summary>
public class ExitButton : MonoBehaviour
{
	/// <summary>
	/// 破棄されたときに呼ばれるイベント。
	/// </summary>
	public System.Action OnDestroyEvent;

	void OnDestroy()
	{
		// Runs whenever Unity destroys the object, scene unloads included.
		if( OnDestroyEvent != null ) OnDestroyEvent();
	}
}
