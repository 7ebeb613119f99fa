/*
 * Supplies a fixed price and currency code for store products by language. A language becomes a
 * locale index, which picks both the currency string and the matching entry in each product's
 * price array. A product id is first reduced to a key through GameConstants, then matched in order
 * against the price table.
 */
using UnityEngine;

public class GooglePlayProductPriceSetting
{
  /// <summary>
  /// Values index CurrencyCode and every itemPrices array, so a new locale needs an entry in both
  /// at the same position.
  /// </summary>
  private enum LocaleSettingIndex
  {
    Jp,
  }

  private static string[] CurrencyCode =
  {
    "jpy",
  };

  private class ProductPriceInfo
  {
    public string productIdKey;
    public double[] itemPrices;

    public ProductPriceInfo(string pidKey, double[] prices)
    {
      productIdKey = pidKey;
      itemPrices = prices;
    }
  };

  private static ProductPriceInfo[] productPriceInfo =
  {
    new ProductPriceInfo("small", new double[]{ 315 }),
    new ProductPriceInfo("medium", new double[]{ 525 }),
    new ProductPriceInfo("large", new double[]{ 735 }),
    new ProductPriceInfo("ss", new double[]{ 108 }),
    new ProductPriceInfo("sm", new double[]{ 540 }),
    new ProductPriceInfo("sl", new double[]{ 1080 }),
    new ProductPriceInfo("xm", new double[]{ 2160 }),
    new ProductPriceInfo("xl", new double[]{ 5400 }),
    new ProductPriceInfo("xxl", new double[]{ 10800 }),
    new ProductPriceInfo("sbp", new double[]{ 720 })
  };

  private static LocaleSettingIndex GetLocaleSettingIndex(LanguageType lang)
  {
    // Starts at Jp, so any language, matched or not, maps to Jp.
    LocaleSettingIndex index = LocaleSettingIndex.Jp;
    if(lang == LanguageType.JAPAN ) {
      index = LocaleSettingIndex.Jp;
    }
    return index;
  }

  public static string GetCurrencyCode(LanguageType lang)
  {
    int local_language_index = (int)GetLocaleSettingIndex(lang);
    return CurrencyCode[local_language_index];
  }

  public static double GetProductPrice(string productId, LanguageType lang)
  {
    // Stays 0 when no key matches; for example, "sl" with Jp returns itemPrices[0], which is 1080.
    double price = 0;
    int local_language_index = (int)GetLocaleSettingIndex(lang);
    string productIdKey = GameConstants.GetProductIdKeyByProductId(productId);
    ProductPriceInfo info = null;
    foreach(var pinfo in productPriceInfo)
    {
      if(pinfo.productIdKey == productIdKey) {
        info = pinfo;
        price = info.itemPrices[local_language_index];
        break;
      }
    }
    return price;
  }
}
