using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PaidShop
{
	public partial class PaidShopWindow
	{
		/// <summary>The frame with the back (close) button.</summary>
		public Component back
		{
			get { return frameArea; }
		}

		/// <summary>Shows or hides the detail area.</summary>
		public void SetVisible(bool visible)
		{
			detailArea.SetActive(visible);
		}

		/// <summary>
		/// Opens the detail of the gacha chosen (skipSelect: it shows already), waits a frame for it to show and
		/// takes touches again (its close closes it).
		/// </summary>
		public IEnumerator SetSelect(GachaDetailInfo info, bool immediate = false, bool skipSelect = false)
		{
			yield return OpenDetail(skipSelect ? null : info);
		}

		public IEnumerator SetSelect(ProductData info)
		{
			yield return OpenDetail(info);
		}

		/// <summary>Opens the detail window on a gacha or product (none: as it is).</summary>
		private IEnumerator OpenDetail(object info)
		{
			if (info != null)
			{
				StartCoroutine(detailWindow.OpenTask());
				detailWindow.SetProductInfo(info);
			}
			yield return null;
			interactable = true;
		}

		/// <summary>Back from a draw: the drawn gacha is selected again.</summary>
		public IEnumerator SetSelectFromBack(GachaSpinResult result, bool immediate)
		{
			if (result != null && result.info != null)
			{
				yield return SetSelect(result.info, immediate);
			}
		}

		/// <summary>The gacha or product of an icon on the current page; null when there is none.</summary>
		public object GetProductInfo(int? productId)
		{
			if (!productId.HasValue)
			{
				return null;
			}
			var icon = GetProductIcon(productId.Value);
			if (!icon)
			{
				return null;
			}
			return icon.gachaDetailInfo != null ? (object)icon.gachaDetailInfo : icon.productData;
		}

		/// <summary>Shows an entry's data on its icon of the current page again.</summary>
		public void OverridedetailInfo(object info)
		{
			var gacha = info as GachaDetailInfo;
			var product = info as ProductData;
			int id = gacha != null ? gacha.gacha_id : product != null ? product.product_id : 0;
			var icon = GetProductIcon(id);
			if (!icon)
			{
				return;
			}
			if (gacha != null)
			{
				icon.SetInfo(gacha);
			}
			else if (product != null)
			{
				icon.SetInfo(product);
			}
		}

		/// <summary>Product ids of the icons of the current page.</summary>
		public List<int> GetProveProductIdList()
		{
			var list = new List<int>();
			if (currentPage)
			{
				foreach (var icon in currentPage.iconCells)
				{
					if (icon.productData != null)
					{
						list.Add(icon.productId);
					}
				}
			}
			return list;
		}
	}
}
