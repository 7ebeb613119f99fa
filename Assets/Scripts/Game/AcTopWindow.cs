/// <summary>
/// Names the shop data uses for a category and a product type (compared with the data's text by
/// the enum member's name).
/// </summary>
public static class AcTopWindow
{
	public enum ShopCategory
	{
		/// <summary>Character (voice) goods.</summary>
		Characters
	}

	public enum ProductType
	{
		/// <summary>A present, which has no item of its own to show.</summary>
		Present
	}
}
