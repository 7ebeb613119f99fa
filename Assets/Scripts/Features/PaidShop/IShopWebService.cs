/// <summary>
/// A shop web API run through CommonUtilBase.ActivityStart: the path of the API on the web API
/// host. Services called with a full path from URLSetting give null.
/// </summary>
public interface IShopWebService
{
	string apiPath { get; }
}

/// <summary>The shop web API service used with a path from URLSetting.</summary>
public class QRKService : IShopWebService
{
	public string apiPath { get { return null; } }
}
