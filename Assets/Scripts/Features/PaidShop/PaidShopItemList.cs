using System;
using System.Collections.Generic;

namespace PaidShop
{
	/// <summary>An item product of the shop with its balloon (notice) state.</summary>
	public class PaidShopItemProduct
	{
		public readonly ProductData data;

		/// <summary>The server asks for the balloon of this product to be shown.</summary>
		public bool displayBalloonServer;

		/// <summary>Text of the balloon; null when there is none.</summary>
		public string balloon;

		public PaidShopItemProduct(ProductData data)
		{
			this.data = data;
		}

		public int productId
		{
			get { return data.product_id; }
		}

		/// <summary>Division (sub-category code) the product is shown in.</summary>
		public string divisionIdx
		{
			get { return data.sub_category; }
		}
	}

	/// <summary>An item icon of a page.</summary>
	public class PaidShopItemIcon
	{
		public PaidShopItemProduct Product;
	}

	/// <summary>The item icons of one page.</summary>
	public class PaidShopItemArea
	{
		public List<PaidShopItemIcon> icons = new List<PaidShopItemIcon>();

		public bool ContainsValue(int? productId)
		{
			return productId.HasValue && icons.Exists(icon => icon.Product.productId == productId.Value);
		}
	}

	/// <summary>The item icons of the shop, page by page.</summary>
	public class PaidShopItemList
	{
		public List<PaidShopItemArea> list = new List<PaidShopItemArea>();
	}

	/// <summary>Shows an item product on its icon.</summary>
	public class PaidShopItemIcons
	{
		private readonly PaidShopWindow window;

		public PaidShopItemIcons(PaidShopWindow window)
		{
			this.window = window;
		}

		/// <summary>
		/// Selects the product's icon; shown runs once it is shown, done with the product after.
		/// </summary>
		public void SetIconsData(PaidShopItemProduct product, Action shown, Action<PaidShopItemProduct> done)
		{
			window.SelectProduct(product.productId);
			if (shown != null)
			{
				shown();
			}
			if (done != null)
			{
				done(product);
			}
		}
	}
}
