/*
 * Creates one GameObject carrying this component and keeps it across scene loads. Its methods take
 * string notifications and either pass on a sign-in result or set the screen orientation.
 */
using UnityEngine;
using System;

/// <summary>
/// プラグイン通知受信クラス
/// </summary>
public class PluginReceiver : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	private static PluginReceiver inst = null;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// :return:PluginReceiverインスタンス
	public static PluginReceiver Create()
	{
		// Later calls return the cached instance instead of creating another object.
		if (inst == null)
		{
			GameObject gameObject = new GameObject(NetUtil.AnalyzeWarpBody("3<2:2;644<1<1<646000=1<5;151;53105=3;950=53;131<745006:;73557349==142;4"), typeof(PluginReceiver));
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			inst = gameObject.GetComponent<PluginReceiver>();
		}
		return inst;
	}

	/// <summary>
	/// GooglePlayログイン通知
	/// </summary>
	public void GooglePlusSignInListener(string result)
	{
		// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException on
		// other text.
		GooglePlayGameServicesUtil.GooglePlusSignInListener(Convert.ToBoolean(result));
	}

	/// <summary>
	/// 画面回転処理
	/// </summary>
	private void SetScreenRotation(string message)
	{
		if (!PortraitMode.instance)
		{
			int result = 1;
			// If parsing fails, TryParse sets result to 0, so LandscapeLeft is chosen.
			int.TryParse(message, out result);
			// Only 1 gives auto-rotation. Any other value, such as 2, locks the screen to
			// LandscapeLeft.
			Screen.orientation = ((result != 1) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.AutoRotation);
		}
	}
}
