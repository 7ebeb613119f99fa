/// <summary>Names tied to what the server sends about items.</summary>
public static class ServerDataDefine
{
	/// <summary>Frame sprite of a small item icon (costumes use their own frame).</summary>
	public const string ITEM_SMALL_ICON_PAHT = "Icon_Common_Item_Frame";
}
