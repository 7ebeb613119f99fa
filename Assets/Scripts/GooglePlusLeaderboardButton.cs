/*
 * On click, starts a coroutine that signs in when needed, then opens all leaderboards only if
 * signed in.
 */
using UnityEngine;
using System.Collections;
public class GooglePlusLeaderboardButton : MonoBehaviour 
{
	void OnClick()
	{
		this.StartCoroutine(OnClickTask());
	}
	
	// ボタンを押すとリーダーボードボタンを表示する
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
			GooglePlayGameServicesUtil.ShowAllLeaderboards();
		}
	}
}
