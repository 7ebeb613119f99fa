/// <summary>Web API paths of the shop lists on the web API host.</summary>
public class UnityURLSetting
{
	public class URLPaths
	{
		/// <summary>Products of every gacha item category.</summary>
		public string GachaItemCategoryAll = "/payment/api/v1/products/items";
	}

	private static UnityURLSetting instance;

	public URLPaths TmpURLSetting = new URLPaths();

	public static UnityURLSetting GetInstance()
	{
		if (instance == null)
		{
			instance = new UnityURLSetting();
		}
		return instance;
	}
}
