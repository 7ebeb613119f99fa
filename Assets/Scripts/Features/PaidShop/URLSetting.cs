/// <summary>
/// Paths of the web APIs on the web API host (GameConstants.WebAPIHttpHost), by table.
/// </summary>
public static class URLSetting
{
	public enum URLIndex
	{
		PaidShop_Act,
		PaidShop_Purchase,
	}

	public class URLTable
	{
		private readonly string[] paths;

		public URLTable(params string[] paths)
		{
			this.paths = paths;
		}

		/// <summary>The path of an API of this table.</summary>
		public string GetFormat(URLIndex index)
		{
			return paths[(int)index];
		}
	}

	/// <summary>Paid shop: drawing a gacha and buying a product with gems.</summary>
	public static readonly URLTable PaidShop = new URLTable(
		"/payment/api/v1/gacha/act",
		NetConst.INAPP_BUY);
}
