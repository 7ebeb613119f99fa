/*
 * Asks the Android activity for its navigation bar setting, and when the reply says the bar is
 * hidden and the saved screen size is HIGH_PERFORMANC, applies that size again.
 */
using UnityEngine;
using System.Collections;

public class CheckNavigationBar : MonoBehaviour
{
    const int SYSTEM_UI_FLAG_VISIBLE = 0;
    const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;

	// Use this for initialization
	void Start(){
		using
			(AndroidJavaClass class1 = new AndroidJavaClass(ClassName.INFO))
		using(
			AndroidJavaObject activity = class1.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			activity.Call(MethodName.GET_NAVIGATION_BAR_SETTING);
		}
	}

	void OnChangeNavigationBar (string result) {
		int resultValue;
		var isParse = int.TryParse (result, out resultValue);
		// A reply of "2" goes on; "0" or text that does not parse as an integer returns here.
		if(!isParse || resultValue != SYSTEM_UI_FLAG_HIDE_NAVIGATION)
		{
			return;
		}
		int screenResolutionType = PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, (int)ScreenResolution.GetDefaultScreenSizeType());
		var screenSizeType = (ScreenResolution.ScreenSizeType)screenResolutionType;
		// Only a saved HIGH_PERFORMANC size needs re-applying, so the other sizes stop here.
		if(screenSizeType != ScreenResolution.ScreenSizeType.HIGH_PERFORMANC)
		{
			return;
		}

		StartCoroutine(ChangeScreenSize());
	}

	IEnumerator ChangeScreenSize()
	{
		// Sets a height one below the device height for one frame, e.g. 1080 becomes 1079, before
		// the saved size is applied again.
		ScreenResolution.SetResolution(ScreenResolution.DeviceScreenHeight - 1);
		yield return null;
		ScreenResolution.SetResolution(ScreenResolution.ScreenSizeType.HIGH_PERFORMANC);
	}
}
