namespace PaidShop
{
	public partial class GachaDetailInfo
	{
		private GachaStoreProduct gacha;
		private GachaPaymentState paymentState;

		/// <summary>Store product of this gacha; its Gacha_id follows gacha_id.</summary>
		public GachaStoreProduct Gacha
		{
			get
			{
				if (gacha == null)
				{
					gacha = new GachaStoreProduct();
				}
				gacha.Gacha_id = gacha_id;
				return gacha;
			}
		}

		public GachaPaymentState state
		{
			get
			{
				if (paymentState == null)
				{
					paymentState = new GachaPaymentState();
				}
				return paymentState;
			}
		}

		/// <summary>Store product answer last received for this gacha.</summary>
		public ProductPurchaseInfo storeProduct { get; private set; }

		/// <summary>Keeps the store's answer for this gacha's product.</summary>
		public void SetApplePrice(ProductPurchaseInfo product)
		{
			storeProduct = product;
		}
	}
}

namespace PaidShop
{
	public partial class GachaDetailInfo
	{
		/// <summary>Id of this gacha in the shop data.</summary>
		public int dId
		{
			get { return gacha_id; }
		}

		/// <summary>Sale period of a pack gacha; null for the other kinds.</summary>
		public ShopData.PackGachaData packGachaData;

		/// <summary>Stock of a box gacha as last fetched; null until then.</summary>
		public ShopData.BoxGachaData boxGachaData;

		public GachaDirection.GachaType GetGachaType()
		{
			if (box_flg)
			{
				return GachaDirection.GachaType.BoxGacha;
			}
			if (packGachaData != null)
			{
				return GachaDirection.GachaType.PackGacha;
			}
			return GachaDirection.GachaType.Normal;
		}
	}
}

namespace PaidShop
{
	public partial class GachaDetailInfo
	{
		/// <summary>URL of the picture pack of this gacha (its banner).</summary>
		public string stackPackUrl
		{
			get { return banner_img_url; }
		}

		/// <summary>Revision of the picture pack the shop data names now.</summary>
		public string packRevision;

		/// <summary>Revision of the picture pack shown for this entry; null when none is open.</summary>
		private string openStackRevision;

		public string GetOpenStackRevision()
		{
			return openStackRevision;
		}

		public void SetOpenStackRevision(string revision)
		{
			openStackRevision = revision;
		}

		/// <summary>No picture pack has been opened for this entry.</summary>
		public bool GetOpenStackRevisionNull()
		{
			return openStackRevision == null;
		}

		/// <summary>A copy of this entry (its arrays are shared).</summary>
		public GachaDetailInfo Copy()
		{
			return (GachaDetailInfo)MemberwiseClone();
		}

		/// <summary>Id that tells this entry apart in logs.</summary>
		public int uniqueIdx
		{
			get { return gacha_id; }
		}

		/// <summary>Id of this entry among the shop's products.</summary>
		public int productIdx
		{
			get { return gacha_id; }
		}
	}
}
