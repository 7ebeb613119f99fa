using System.Collections.Generic;

/// <summary>One product of a usable gacha: whether it is sold as the in-game gacha version.</summary>
public class UserUsableGachaProduct
{
	public int product_id;
	public bool game_gacha_version;

	public bool isGameGachaVersion()
	{
		return game_gacha_version;
	}
}

/// <summary>A gacha the player can use, with its products.</summary>
public class UserUsableGachaEntry
{
	public int gacha_id;
	public List<UserUsableGachaProduct> products = new List<UserUsableGachaProduct>();
}

/// <summary>Gachas the player can use and when the in-game gacha sale ends (unix seconds).</summary>
public class UserUsableGachaDetail : WEBAPI.Response
{
	public List<UserUsableGachaEntry> detail = new List<UserUsableGachaEntry>();
	public long game_gacha_expired;

	public long getGameGachaExpired()
	{
		return game_gacha_expired;
	}
}

/// <summary>Gems held after the purchases were settled, by kind (paid, free ...).</summary>
public class SpecialItemAccountingData : WEBAPI.Response
{
	public Dictionary<string, int> gems = new Dictionary<string, int>();

	public int getTotalOfKindJems()
	{
		int total = 0;
		foreach (var count in gems.Values)
		{
			total += count;
		}
		return total;
	}
}

/// <summary>End times of the gacha sales last received.</summary>
public static class GachaCommonData
{
	public static System.DateTime gameGachaExpired;
	public static System.DateTime gachaExpired;
}

namespace Uni
{
	public static class UnixTime
	{
		/// <summary>Local time of a unix time in seconds.</summary>
		public static System.DateTime Parse(long seconds)
		{
			return CommonUtilBase.UnixTimeStampToDateTime(seconds);
		}
	}
}

namespace NetProtocol
{
	/// <summary>Product ids sent to settle their purchases, as JSON {"items": [...]}.</summary>
	public class ItemList
	{
		public List<int> items;

		public ItemList(IEnumerable<int> productIds)
		{
			items = new List<int>(productIds);
		}

		public string ToJSONString()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(this);
		}
	}
}
