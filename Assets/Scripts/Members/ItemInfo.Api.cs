public partial class ItemInfo
{
	/// <summary>
	/// The shader key of an equipment model's renderer in the preview: the preview shaders are
	/// keyed by the renderer object's name (AvabelShaders.GetPrevModelShader; unknown names get
	/// the preview fallback shader).
	/// </summary>
	public static string GetEquipmentModelShaderInfo(string rendererName)
	{
		return rendererName;
	}
}
