using Newtonsoft.Json.Linq;

namespace PaidShop
{
	public partial class GemData
	{
		/// <summary>
		/// Gem holdings read from the data of a purchase reply
		/// ({"gem": n, "free_gem": n, "ticket": n}); missing or unreadable fields give 0.
		/// </summary>
		public static GemData CreateDummyData(string data)
		{
			var gem = new GemData();
			if (string.IsNullOrEmpty(data))
			{
				return gem;
			}
			JObject obj;
			try
			{
				obj = JObject.Parse(data);
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return gem;
			}
			gem.gem = ReadInt(obj, "gem");
			gem.freeGem = ReadInt(obj, "free_gem");
			gem.ticket = ReadInt(obj, "ticket");
			return gem;
		}

		private static int ReadInt(JObject obj, string key)
		{
			JToken token;
			return obj.TryGetValue(key, out token) && token.Type == JTokenType.Integer ? (int)token : 0;
		}
	}
}
