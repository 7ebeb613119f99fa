/*
 * On click, starts a coroutine that signs in when needed, then opens the achievements screen only
 * if signed in.
 */
using UnityEngine;
using System.Collections;
public class GooglePlusAchieveButton : MonoBehaviour 
{
	void OnClick()
	{
		this.StartCoroutine(OnClickTask());
	}
	
	// ボタンを押すとアチーブメントボタンを表示する
	private IEnumerator OnClickTask()
	{
		var isLogin = GooglePlayGameServicesUtil.IsSignedInGooglePlus();
		if(!isLogin)
		{
			yield return GooglePlayGameServicesUtil.LoginGooglePlusTask();
			// Re-checked after the login task, which may end without signing in.
			isLogin = GooglePlayGameServicesUtil.IsSignedInGooglePlus();
		}
		if(isLogin)
		{
			GooglePlayGameServicesUtil.ShowAchievements();
		}
	}
}	
