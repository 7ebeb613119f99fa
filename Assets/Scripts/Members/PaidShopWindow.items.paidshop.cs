/*
 * Builds the shop's item icon lists from the pages' icon cells, one area per page, reusing one
 * product wrapper per product id between calls; the icons helper is made on first use and kept.
 */
using System.Collections.Generic;

namespace PaidShop
{
	public partial class PaidShopWindow
	{
		private readonly Dictionary<int, PaidShopItemProduct> itemProducts = new Dictionary<int, PaidShopItemProduct>();
		private PaidShopItemIcons _itemIcons;

		/// <summary>Item icons of every page, one area per page.</summary>
		public PaidShopItemList itemsList
		{
			get
			{
				var items = new PaidShopItemList();
				if (pageList == null)
				{
					return items;
				}
				foreach (var page in pageList)
				{
					// A null page or one without cells still adds an empty area, so areas stay
					// aligned with pages.
					var area = new PaidShopItemArea();
					if (page != null && page.iconCells != null)
					{
						foreach (var cell in page.iconCells)
						{
							if (cell.productData == null)
							{
								continue;
							}
							PaidShopItemProduct product;
							// The cached wrapper is kept only while its data matches the cell's;
							// otherwise a new one replaces it.
							if (!itemProducts.TryGetValue(cell.productId, out product) || product.data != cell.productData)
							{
								product = new PaidShopItemProduct(cell.productData);
								itemProducts[cell.productId] = product;
							}
							area.icons.Add(new PaidShopItemIcon { Product = product });
						}
					}
					items.list.Add(area);
				}
				return items;
			}
		}

		public PaidShopItemIcons itemIcons
		{
			get
			{
				if (_itemIcons == null)
				{
					_itemIcons = new PaidShopItemIcons(this);
				}
				return _itemIcons;
			}
		}
	}
}
