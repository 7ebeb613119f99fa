/*
 * Downloads an APK from a URL into the temporary cache path, yielding progress as floats, and
 * quits the app once the file exists. OnApplicationQuit then passes the saved path to an Android
 * plugin to open the install screen. m_apkFileName links these two steps and stays null unless a
 * file was produced.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class InstallApk : MonoBehaviour
{
	private string m_apkFileName;

	/// <summary>
	/// Apk作成
	/// </summary>
	/// <param name="newApkUrl">Apkのアドレス</param>
	public IEnumerator startVersionUp(string newApkUrl)
	{
		string filePathEx = getTemporaryApkFileName();
		// Any earlier download is deleted first, so the existence check below only sees this run's
		// file.
		clearTemporaryFile();
		IEnumerator iterDownload = downloadBin(newApkUrl, filePathEx);
		while (iterDownload.MoveNext())
		{
			yield return (float)iterDownload.Current;
		}

		if (File.Exists(filePathEx))
		{
			m_apkFileName = filePathEx;
			Application.Quit();
		}
	}

	//外部ストレージにあるダウンロードファイルの削除
	public static void clearTemporaryFile()
	{
		try
		{
			File.Delete(getTemporaryApkFileName());
		}
		catch
		{
		}
	}

	//外部ストレージにあるダウンロードファイルへのパス取得
	private static string getTemporaryApkFileName()
	{
		return Application.temporaryCachePath + Constants.m_SdCardApkDeleteFileName;
	}

	//アプリ終了時の処理
	void OnApplicationQuit()
	{
		if (m_apkFileName != null)
		{ //ダウンロードが完了していればインストール画面を起動
			updateApk(m_apkFileName);
		}
	}

	/// <summary>
	/// Bin保存
	/// </summary>
	/// <param name="srcUrl">保存Url</param>
	/// <param name="dstFilePath">保存Path</param>
	private static IEnumerator downloadBin(string srcUrl, string dstFilePath)
	{
		float progress = 0;
		yield return progress;
		int i = 0;
		// A success adds 200 and an HTTP error other than 404 adds 100, and either ends the loop.
		// Any other error adds 1, which allows up to three tries: fail, fail, succeed gives 1, 2,
		// 202.
		while (i < 3)
		{
			WWW www = new WWW(srcUrl);
			while (!www.isDone)
			{
				progress = www.progress;
				yield return progress;
			}

			progress = www.progress;
			yield return progress;

			if (www.error == null)
			{
				try
				{
					File.WriteAllBytes(dstFilePath, www.bytes);
				}
				catch(Exception e)
				{
				}

				i += 200;
			}
			else if (CommonUtilBase.WwwHasHttpErrorWithout404(www))
			{
				i += 100;
			}
			else
			{
				i++;
			}

			www.Dispose();
		}
	}


	private void updateApk(string apkFilePath)
	{
		AndroidJavaClass adrApkUtil = new AndroidJavaClass(Constants.ANDROID_PLUGIN_CLS_ADR_APK_UTIL);
		adrApkUtil.CallStatic(Constants.ANDROID_PLUGIN_ADR_APK_UTIL__INSTALL, "file://" + apkFilePath);
	}
}
