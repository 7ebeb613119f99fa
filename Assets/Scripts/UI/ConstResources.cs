/// <summary>Resource paths of uGUI windows and canvases (UGUI.UIUtil.CreateUI).</summary>
public static class ConstResources
{
	/// <summary>The shop's try-on preview window, beside the shop lineup window (UI/Mypage/ShopLineupWindow).</summary>
	public const string SHOP_PREVIEW_PATH = "UI/Mypage/ShopPreviewWindow";
	/// <summary>The preview window's button canvas, beside the lineup canvas (UI/Common/ShopLineupCanvas).</summary>
	public const string SHOP_PREVIEW_CANVAS_PATH = "UI/Common/ShopPreviewCanvas";
}
