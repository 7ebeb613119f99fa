/// <summary>
/// Holds one product's id, display name, currency string and numeric price, all set once through
/// the constructor.
/// </summary>
public class GPProductInfo
{
  public string productId;
  public string itemName;
  public string itemPriceCurrency;
  public double itemPrice;

  public GPProductInfo(string in_productId,
      string in_itemName, string in_itemPriceCurrency, double in_itemPrice)
  {
    productId = in_productId;
    itemName = in_itemName;
    itemPriceCurrency = in_itemPriceCurrency;
    itemPrice = in_itemPrice;
  }
}
