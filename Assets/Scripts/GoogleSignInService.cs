/*
 * Runs one Google sign-in through an Android plugin and hands the returned string to a callback.
 * GoogleSignInIn spawns a persistent helper object with this component; its coroutine subscribes
 * to the event, calls the plugin, waits until OnGoogleSignIn fires, passes the string on, then
 * destroys the helper.
 */
using System;
using System.Collections;
using UnityEngine;

public class GoogleSignInService : MonoBehaviour
{
	// シリアライズ化出来ないのでInvoker化
	protected virtual event Action<string> onGoogleSignIn = null;

    // サインイン処理をAndroidJavaにコールバックする
	public static Coroutine GoogleSignInIn(Action<string> dest)
    {
        // あたかもここに記述してあるかのように振る舞うサービスクラスを作成
        var gameObject = new GameObject();
        DontDestroyOnLoad(gameObject);
        var service = gameObject.AddComponent<GoogleSignInService>();

        // 参照渡しだと存在しないプロパティアクセス例外に陥るので
        return service.StartCoroutine(GoogleSignInInternal(gameObject, service, dest));
    }

	private static IEnumerator GoogleSignInInternal(GameObject gameObject, GoogleSignInService service, Action<string> dest)
	{
		var token = string.Empty;
		var isFinish = false;

		// The lambda captures the locals, so the callback's result reaches the waiting coroutine.
		Action<string> tmp = (res) => 
		{
			token = res;
			isFinish = true;
		};

		service.onGoogleSignIn += tmp;
		service.StartGoogleSignIn();

		// If OnGoogleSignIn is never invoked, this waits indefinitely and the helper object stays
		// alive.
		yield return new WaitUntil(() => isFinish);

		if (dest != null)
		{
			dest(token);
		}

		service.onGoogleSignIn -= tmp;
		Destroy(gameObject);
	}
    
    // Androidにサインインのリクエストを送ります
	protected virtual void StartGoogleSignIn()
	{
		var scope = "profile";
		var scheme = string.Empty;
		var signInPlugin = new AndroidJavaObject("com.unity3d.plugin.GoogleSignInPluginManager");

		signInPlugin.Call("SignIn", this.gameObject.name, "OnGoogleSignIn", scheme, scope); 
	}

	// OAuth成功時のサインイン処理．クライアントサイドからはこれ呼んでも多分動かないです
	protected virtual void OnGoogleSignIn(string param)
	{
		if (onGoogleSignIn != null) 
		{ 
			onGoogleSignIn(param);
		}
	}
    
}
