/// <summary>
/// The gacha item dialog's frame sprites: items with a negative effect get their own frame.
/// </summary>
public partial class CommonGachaItemAvailableDialog
{
	public const string NegativeItemFrameName = "item_frame_negative";
	public const string PositiveItemFrameName = "item_frame_positive";
}
