/*
 * Saves the current screen as a PNG under the app's persistent data path, optionally plays the
 * Android shutter sound, and asks the media scanner to index the file. Create builds the component
 * on a new GameObject, and the setters must be applied before StartScreenshot runs ScreenshotTask
 * as a coroutine. The callback receives success and the file name, or false and an empty string on
 * failure.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Android用スクリーンショット生成クラス
/// </summary>
public class ScreenshotAndroid : Screenshot
{
	// 保存ディレクトリ
	private string m_save_directory = "Screenshot";
	// ファイル名フォーマット
	private string m_file_name_format = "{0}.png";
	// シャッター音を再生するか
	private bool m_play_shutter_sound = true;

	public ScreenshotAndroid()
	{

	}

	/// <summary>
	/// インスタンスを生成
	/// </summary>
	/// <returns></returns>
	public static ScreenshotAndroid Create()
	{
		var screenshotObject = new GameObject("Screenshot");
		return screenshotObject.AddComponent<ScreenshotAndroid>();
	}

	/// <summary>
	/// 保存ディレクトリを設定
	/// </summary>
	public string save_directory
	{
		set
		{
			m_save_directory = value;
		}
	}

	/// <summary>
	/// ファイル名フォーマットを設定
	/// </summary>
	public string file_name_format
	{
		set
		{
			m_file_name_format = value;
		}
	}

	/// <summary>
	/// シャッター音を再生するかを設定
	/// </summary>
	public bool play_shutter_sound
	{
		set
		{
			m_play_shutter_sound = value;
		}
	}

	/// <summary>
	/// スクリーンショットを保存します
	/// コールバックで保存結果を返します
	/// </summary>
	/// <param name="dst"></param>
	public override Coroutine StartScreenshot(Action<bool, string> dst)
	{
		var coroutine = StartCoroutine(ScreenshotTask(dst));

		return coroutine;
	}

	/// <summary>
	/// スクリーンショット取得
	/// </summary>
	/// <returns></returns>
	public IEnumerator ScreenshotTask(Action<bool, string> dst)
	{
		// Android デバイスならギャラリーに登録
		string filePath = Application.persistentDataPath + "/Pictures/";
		// The folder ends up at persistentDataPath/Pictures/<save_directory>.
		filePath += m_save_directory;

		// フォルダがなければ作成
		if (!Directory.Exists(filePath))
		{
			// CreateDirectory also creates the intermediate Pictures folder if it is missing.
			Directory.CreateDirectory(filePath);
		}

		// スクリーンショットを保存
		string now = DateTime.Now.ToString("yyyyMMddHHmmss");
		// The format receives the timestamp as {0} and the index as {1}; a format without {1}
		// gets the index appended to the timestamp instead.
		string fileName = string.Format(m_file_name_format, now, 0);
		string path = filePath + "/" + fileName;

		// ファイルが存在する場合はインデックスを増やす
		int index = 0;
		while (File.Exists(path))
		{
			index++;
			// With "{0}.png" and timestamp T, the names tried are T.png, then T_1.png, T_2.png and
			// so on; with "{0}_{1}.png" they are T_0.png, T_1.png and so on.
			fileName = string.Format(m_file_name_format, m_file_name_format.Contains("{1}") ? now : now + "_" + index, index);
			path = filePath + "/" + fileName;
		}

		// レンダリング画像を取得
		yield return new WaitForEndOfFrame();
		// RGB24 with no mipmaps, so the PNG carries no alpha channel.
		Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
		byte[] image = ss.EncodeToPNG();
		// The texture is released as soon as the PNG bytes exist, before any file work.
		Destroy(ss);

		// Any exception from the write or the Java calls lands in the catch and reports failure.
		try
		{
			File.WriteAllBytes(path, image);

			// シャッター音を再生
			if (m_play_shutter_sound)
			{
				// 再生
				using (var player = new AndroidJavaObject("android.media.MediaActionSound"))
				{
					int shutterClick = player.GetStatic<int>("SHUTTER_CLICK");
					player.Call("play", shutterClick);
				}
			}

			// ギャラリーにスキャン
			using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var unityActivity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var context = unityActivity.Call<AndroidJavaObject>("getApplicationContext"))
			using (var mdsClass = new AndroidJavaClass("android.media.MediaScannerConnection"))
			using (var environmentClass = new AndroidJavaClass("android.os.Environment"))
			using (var externalStorageDirectory = environmentClass.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
			{
				var externalStoragePath = externalStorageDirectory.Call<string>("getAbsolutePath");
				// 絶対パス
				string newPath = path;

				// スキャンしてギャラリーに反映されるようにする
				mdsClass.CallStatic("scanFile", context, new string[] { newPath }, new string[] { "image/png" }, null);
			}
		}
		catch (Exception)
		{
			dst(false, string.Empty);
			yield break;
		}

		// Only the file name is reported, not the full path.
		dst(true, fileName);
	}
}
