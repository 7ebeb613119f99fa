/// <summary>
/// Holds one purchase's product type, signature and JSON receipt text; the three-argument
/// constructor parses the receipt into ReceiptData, from which productId reads its field.
/// </summary>
public class PurchaseObject
{
    /// <summary>
    /// Leaves ReceiptData null, so productId cannot be read until ReceiptData is assigned.
    /// </summary>
    public PurchaseObject()
    {
        itemType = null;
        signature = null;
        jsonPurchaseInfo = null;
        ReceiptData = null;
    }

    public PurchaseObject(string _itemType, string _signature, string _jsonPurchaseInfo)
    {
        itemType = _itemType;
        signature = _signature;
        jsonPurchaseInfo = _jsonPurchaseInfo;
        // Parsed only once here; later changes to jsonPurchaseInfo do not update ReceiptData.
        ReceiptData = new JSONObject(jsonPurchaseInfo);
    }

    public string itemType { get; set; }  // Product type
    public string signature { get; set; }  // Signature
    public string jsonPurchaseInfo { get; set; }  // JSON receipt
    public JSONObject ReceiptData { get; set; } // JSON receipt

    // Helper propeties
    public string productId { get { return ReceiptData.GetField("productId").str; } }

    public override string ToString()
    {
        return "PurchaseObject: " + "itemType: " + itemType + ". signature: " + signature + ". jsonPurchaseInfo: " + jsonPurchaseInfo + ". End PurchaseObject.";
    }
}
