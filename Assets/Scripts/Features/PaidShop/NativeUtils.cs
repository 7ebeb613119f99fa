using System.Collections;
using UnityEngine.Networking;

/// <summary>Web connection and reload helpers of the shop screens.</summary>
public static class NativeUtils
{
	/// <summary>Sends request with a time limit in seconds and waits until it is answered.</summary>
	public static IEnumerator WebConnectionCoroutine(UnityWebRequest request, float timeout)
	{
		request.timeout = (int)timeout;
		yield return request.SendWebRequest();
	}

	/// <summary>Loads the current scene again, as after an app upgrade.</summary>
	public static void reloadWindow()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
