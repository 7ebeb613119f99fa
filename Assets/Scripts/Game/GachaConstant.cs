/// <summary>Codes of the paid shop's products.</summary>
public static class GachaConstant
{
	/// <summary>product_type of a ticket product: it is not an item of the item table, so its detail shows the product's own text (PaidShopDetailWindow).</summary>
	public const string TICKET_KEY = "12";
}
