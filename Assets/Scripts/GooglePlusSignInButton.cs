/*
 * Toggles Google Play Games sign-in from one button whose sprite shows the state and whose child
 * achievement and leaderboard buttons appear only while signed in. Awake subscribes to the sign-in
 * event, so each login result refreshes the display. A click either logs out and refreshes
 * directly or starts the login coroutine. isLoginDisplaying holds the last state drawn, so a
 * refresh redraws only on change.
 */
using UnityEngine;
using System.Collections;

public class GooglePlusSignInButton : MonoBehaviour
{
	/// <summary>
	/// ボタンのスプライト名
	/// </summary>
	private static readonly string[] googlePlusSpriteName = {"google_plus", "google_plus_off"};
	
	private GooglePlayGameServicesUtil.GooglePlusSignInHandler googlePlusSignInHandler;
	private bool isLoginDisplaying;
	
	// 子のボタン群
	[SerializeField]
	private GameObject achieveButton;
	[SerializeField]
	private GameObject leaderboardButton;
	
	
	void Awake()
	{
		// ログイン処理に対するレスポンスハンドラ
		googlePlusSignInHandler = (bool result)=>
		{
			RefreshGooglePlusButton();
		};
		GooglePlayGameServicesUtil.googlePlusSignInEvent += googlePlusSignInHandler;
		// 画像を未ログイン時のものにしておく
		UpdateSprite(false);
		// The sprite was just set to logged out, so this redraws only if already signed in;
		// otherwise the child buttons keep their scene state.
		RefreshGooglePlusButton();
	}
	
	// ログイン状態に合わせて表示を更新して、それに合わせてボタン押下時の対応を変更する
	public void RefreshGooglePlusButton()
	{
		var isLogin = GooglePlayGameServicesUtil.IsSignedInGooglePlus();
		if(isLoginDisplaying != isLogin)
		{
			UpdateSprite(isLogin);
			UpdateSubButtons();
		}
	}
	
	// 子のボタンの表示を更新する
	private void UpdateSubButtons()
	{
		if(achieveButton != null)
		{
			// The button is also hidden while this object is inactive in the hierarchy.
			CommonUtilBase.SetActiveRecursively(achieveButton, this.gameObject.activeInHierarchy && isLoginDisplaying);
		}
		if(leaderboardButton != null)
		{
			CommonUtilBase.SetActiveRecursively(leaderboardButton, this.gameObject.activeInHierarchy && isLoginDisplaying);
		}
	}
	
	// ボタン画像を更新する
	private void UpdateSprite(bool isLogin)
	{
		isLoginDisplaying = isLogin;
		UISprite spr = GetComponent<UISprite>();
		if(isLogin)
		{
			spr.spriteName = googlePlusSpriteName[0];
		}
		else
		{
			spr.spriteName = googlePlusSpriteName[1];
		}
	}
	
	void OnClick()
	{
		var isLogin = GooglePlayGameServicesUtil.IsSignedInGooglePlus();
		if(isLogin)
		{
			GooglePlayGameServicesUtil.LogoutGooglePlus();
			RefreshGooglePlusButton();
		}
		else {
			// Runs on GameSystem.inst, so the login continues even if this object is deactivated;
			// the redraw then comes from the sign-in event.
			GameSystem.inst.StartCoroutine(LoginTask());
		}
	}
	
	private IEnumerator LoginTask()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return GooglePlayGameServicesUtil.LoginGooglePlusTask();
		CommonUtilBase.DeleteConnectDialog();
	}
	
	// イベントの登録解除
	void OnDestroy()
	{
		GooglePlayGameServicesUtil.googlePlusSignInEvent -= googlePlusSignInHandler;
		// 子のボタンも破棄する
		GameObject.Destroy(achieveButton);
		GameObject.Destroy(leaderboardButton);
	}
}
