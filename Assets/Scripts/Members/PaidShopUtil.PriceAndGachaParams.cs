namespace PaidShop
{
	public static partial class PaidShopUtil
	{
		/// <summary>
		/// The item-money shop product with this id from the lists ACShopWindowManager last fetched,
		/// or null when the shop has not loaded it.
		/// </summary>
		private static ACShopProductData FindACShopProduct(int productId)
		{
			var manager = ACShopWindowManager.Inst;
			if (manager == null)
			{
				return null;
			}
			var data = manager.ProductList.Find(p => p.product_id == productId);
			if (data == null)
			{
				data = manager.CampaignProductList.Find(p => p.product_id == productId);
			}
			return data;
		}

		/// <summary>
		/// Name and stack of a product for a confirmation text; empty when the product is unknown.
		/// </summary>
		public static string GetPriceDetail(int productId)
		{
			var data = FindACShopProduct(productId);
			if (data == null)
			{
				return string.Empty;
			}
			return data.stack > 1 ? string.Format("{0} x{1}", data.name, data.stack) : data.name;
		}

		/// <summary>
		/// Price of a product with digit grouping; empty when the product is unknown.
		/// </summary>
		public static string GetPrice(int productId)
		{
			var data = FindACShopProduct(productId);
			if (data == null)
			{
				return string.Empty;
			}
			return data.price.ToString("#,0");
		}
	}
}

namespace PaidShop
{
	public static partial class PaidShopUtil
	{
		/// <summary>Names of the shop web API parameters.</summary>
		public const string paramGachaId = "gacha_id";
		public const string paramSpinNum = "num";
		public const string paramGachaType = "gacha_type";
		public const string paramProductId = "product_id";
		public const string paramCount = "count";
		public const string globalTimeLimitRegionAreaIdKey = "area_id";

		/// <summary>Result codes of a gem purchase of a product (NDGWebResData.sRes.res).</summary>
		public enum PurchaseResult
		{
			Success = 0,
			NoEnoughGem = 1,
			SaleNot = 2,
			PurchaseLimitOver = 3,
			Fail = 4,
		}

		/// <summary>Parameters of a gacha draw: the gacha, how many draws and how it is paid.</summary>
		public static NetManager.GetParam GetGachaHttpParam(int gachaId, int num, GachaDirection.GachaType type)
		{
			var param = new NetManager.GetParam();
			param.Add(NDGConstants.DOMAIN_PID, NetManager.inst.playerId.ToString());
			param.Add(paramGachaId, gachaId.ToString());
			param.Add(paramSpinNum, num.ToString());
			param.Add(paramGachaType, ((int)type).ToString());
			return param;
		}

		/// <summary>Shop data kept for this session by SetGachaInfoDatas; null before.</summary>
		private static ShopData gachaInfoDatas;

		public static ShopData GetGachaInfoDatas()
		{
			return gachaInfoDatas;
		}

		public static void SetGachaInfoDatas(ShopData data)
		{
			gachaInfoDatas = data;
		}
	}
}

namespace PaidShop
{
	public static partial class PaidShopUtil
	{
		/// <summary>
		/// Fetches the gems held (coins, free coins and gacha points); dst gets them, or error gets
		/// a reason when the fetch failed. With showConnecting the connect dialog is up meanwhile.
		/// </summary>
		public static System.Collections.IEnumerator CallGetGemData(System.Action<GemData> dst, bool showConnecting, System.Action<string> error)
		{
			if (showConnecting)
			{
				CommonUtilBase.CreateConnectDialog();
			}
			GemData gem = null;
			yield return GetCoinInfo((coin, freeCoin, gachaPoint, ok) =>
			{
				if (ok)
				{
					gem = new GemData();
					gem.gem = coin;
					gem.freeGem = freeCoin;
					gem.ticket = gachaPoint;
				}
			}, GameSystem.inst);
			if (showConnecting)
			{
				CommonUtilBase.DeleteConnectDialog();
			}
			if (gem != null)
			{
				dst(gem);
			}
			else if (error != null)
			{
				error("GetCoinInfo failed");
			}
		}
	}
}
