using System.Collections.Generic;

/// <summary>
/// Game-wide holders the resource loader fills: the word checkers (NG / OK words, NPC texts,
/// sheathe settings, special name texts) take their master table once it is read, plus the random
/// field monster list and the WebView URL tables.
/// </summary>
public static class AppMain
{
	/// <summary>Holds one master table for the checks made against it.</summary>
	public class Checker<T>
	{
		public T data;

		public void init(T data)
		{
			this.data = data;
		}
	}

	public static readonly Checker<WordNGChatData> wordng_chat_checker = new Checker<WordNGChatData>();
	public static readonly Checker<WordOKData> wordok_checker = new Checker<WordOKData>();
	public static readonly Checker<NpcTextData> npctext_checker = new Checker<NpcTextData>();
	public static readonly Checker<SheatheSettingsData> sheathe_settings_data_checker = new Checker<SheatheSettingsData>();
	public static readonly Checker<AddSpecialTextToName> add_special_name = new Checker<AddSpecialTextToName>();

	public static List<RandomFieldMonster> random_field_monster;

	public static WebViewUrlData yj_webview_urls;
	public static WebViewUrlData trans_web_url;

	/// <summary>The game's resources (both spellings callers use).</summary>
	public static GlobalResources glo_resource
	{
		get { return GlobalResources.GLOBAL_RESOURCES; }
	}

	public static GlobalResources gbl_resource
	{
		get { return GlobalResources.GLOBAL_RESOURCES; }
	}

	/// <summary>Whether screens run their new UI layout (the quest detail hides its old buttons then).</summary>
	public static bool useNewUI = true;
}
