namespace PaidShop
{
	/// <summary>A value a start-up parameter may hold: getValue gives the fallback when unset.</summary>
	public class StartupValue<T>
	{
		public bool hasValue;
		public T value;

		public T getValue(T fallback)
		{
			return hasValue ? value : fallback;
		}

		public override string ToString()
		{
			return hasValue ? System.Convert.ToString(value) : string.Empty;
		}
	}

	/// <summary>Start-up parameters of a product that opens a special spin.</summary>
	public class ProductStartupParam
	{
		public StartupValue<string> key = new StartupValue<string>();
		public StartupValue<string> arg = new StartupValue<string>();
		public StartupValue<string> groupId = new StartupValue<string>();
		public StartupValue<int> loginBonusEndTime = new StartupValue<int>();
	}

	public partial class ProductData
	{
		public int productId
		{
			get { return product_id; }
		}

		/// <summary>URL of the picture pack of this product (its detail picture).</summary>
		public string stackPackUrl
		{
			get { return detail_img_url; }
		}

		/// <summary>Revision of the picture pack the shop data names now.</summary>
		public string stackPackRevision;

		/// <summary>The product opens a special spin with startupParam.</summary>
		public bool isDynamicSpin;

		public ProductStartupParam startupParam;

		private string openStackRevision;

		public string GetOpenStackRevision()
		{
			return openStackRevision;
		}

		public void SetOpenStackRevision(string revision)
		{
			openStackRevision = revision;
		}

		public bool GetOpenStackRevisionNull()
		{
			return openStackRevision == null;
		}

		public ProductData Copy()
		{
			return (ProductData)MemberwiseClone();
		}
	}
}
