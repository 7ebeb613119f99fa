using System;
using UnityEngine;

/// <summary>Folders of the files the game keeps on the device.</summary>
public static class ResourceManager
{
	/// <summary>Folder of the cached shop pictures.</summary>
	public static string CacheDir
	{
		get { return PaidShop.PaidShopUtil.imageCacheRootPath; }
	}
}

/// <summary>Errors kept to be reported with the next server log.</summary>
public static class CommonFunctions
{
	public static string lastErrorWord { get; private set; }

	/// <summary>Keeps an error text; with send it goes to the server log at once.</summary>
	public static void addErrorWord(bool send, string word)
	{
		lastErrorWord = word;
		Debug.LogWarning(word);
		if (send && NetManager.inst != null)
		{
			NetManager.inst.ServerLog(word);
		}
	}
}

/// <summary>Data of the player kept between screens.</summary>
public class DataCacherManager
{
	private static DataCacherManager instance;

	public static DataCacherManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DataCacherManager();
			}
			return instance;
		}
	}

	/// <summary>Gems held, as last settled by the shop.</summary>
	public int gemAmount { get; private set; }

	public void setGemAmountToCurrentData(int amount)
	{
		gemAmount = amount;
	}
}

/// <summary>The head-up display: refresh shows the held gems again.</summary>
public class UIHUD
{
	private static UIHUD instance;

	public static UIHUD Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new UIHUD();
			}
			return instance;
		}
	}

	public event Action onRefresh;

	public void refresh()
	{
		if (onRefresh != null)
		{
			onRefresh();
		}
	}
}

/// <summary>The special spin an item product opens.</summary>
public static class EventManager
{
	public static string NowSpecialItemName;
	public static string NowSpecialItemDescription;
	public static string NowSpecialItemSpinFileName;
	/// <summary>End time (unix seconds) of the special spin; 0 when none is open.</summary>
	public static int SpecialSpinEnable;
}

/// <summary>State of the world map screen.</summary>
public static class WorldMap
{
	/// <summary>The world map was opened directly, not from the menu.</summary>
	public static bool direct_call;
}

/// <summary>Notice logs.</summary>
public static class NjUtil
{
	public static void LogNotice(string message)
	{
		Debug.Log(message);
	}
}

/// <summary>Logs of the shop's draw flow.</summary>
public static class LogUtil
{
	public static void Cube(string message)
	{
		Debug.Log(message);
	}
}

/// <summary>The server's clock.</summary>
public class ServerTime
{
	private static readonly ServerTime instance = new ServerTime();

	public static ServerTime current
	{
		get { return instance; }
	}

	/// <summary>Now on the server, as a sortable text.</summary>
	public string GetServerDatetimeUnified()
	{
		return CommonUtilBase.ServerNowTime.ToString("yyyy-MM-dd HH:mm:ss");
	}
}
