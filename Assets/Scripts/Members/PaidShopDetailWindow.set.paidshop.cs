namespace PaidShop
{
	public partial class PaidShopDetailWindow
	{
		/// <summary>Picture pack shown with the entry; null when none.</summary>
		public ImageContainer stackContainer { get; private set; }

		public FreeGachaRemainData freeGachaRemain { get; private set; }

		/// <summary>Shows a gacha with its picture pack.</summary>
		public void Set(GemData gem, GachaDetailInfo info, ImageContainer container, AvatarPreviewPack preview, FreeGachaRemainData freeData)
		{
			lastGemData = gem;
			stackContainer = container;
			freeGachaRemain = freeData;
			SetGachaInfo(imageManagerOf(), info);
		}

		/// <summary>Shows a product with its picture pack.</summary>
		public void Set(ProductData info, ImageContainer container, FreeGachaRemainData freeData)
		{
			stackContainer = container;
			freeGachaRemain = freeData;
			SetProductInfo(imageManagerOf(), info);
		}

		/// <summary>Shows the entry a window lookup gave: a gacha or a product.</summary>
		public void SetProductInfo(object info)
		{
			var gacha = info as GachaDetailInfo;
			if (gacha != null)
			{
				SetGachaInfo(imageManagerOf(), gacha);
				return;
			}
			var product = info as ProductData;
			if (product != null)
			{
				SetProductInfo(imageManagerOf(), product);
			}
		}

		/// <summary>Drops the picture pack shown and updates prices and tags again.</summary>
		public void Restore()
		{
			stackContainer = null;
			UpdatePrice();
			UpdateTag();
		}

		private PaidShopImageManager imageManagerOf()
		{
			return FindObjectOfType<PaidShopImageManager>();
		}
	}
}
