using System;

/// <summary>
/// Parameters of a shop web API call that carry their own reply handler
/// (CommonUtilBase.ActivityStart).
/// </summary>
public class ShopWebParam<TRes>
{
	public NetManager.GetParam query = new NetManager.GetParam();

	public Action<TRes> dst;

	public void Receive(TRes res)
	{
		if (dst != null)
		{
			dst(res);
		}
	}
}
