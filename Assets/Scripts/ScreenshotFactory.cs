/// <summary>
/// スクリーンショット生成クラス
/// </summary>
public class ScreenshotFactory
{
	public ScreenshotFactory()
	{

	}

	/// <summary>
	/// スクリーンショットインスタンスを生成
	/// </summary>
	/// <returns></returns>
	public Screenshot CreateScreenshot()
	{
		
		// The Android implementation always comes back, configured with the directory and file
		// name format from the string table and with the shutter sound turned off.
		ScreenshotAndroid screenshotAndroid = ScreenshotAndroid.Create();
		screenshotAndroid.save_directory = StringTable.GetStringTable(StringTable.TableData.TXT_SAVE_DIRECTORY);
		screenshotAndroid.file_name_format = StringTable.GetStringTable(StringTable.TableData.TXT_SAVE_FILE_NAME_FORMAT);
		screenshotAndroid.play_shutter_sound = false;
		return screenshotAndroid;
	}
}
