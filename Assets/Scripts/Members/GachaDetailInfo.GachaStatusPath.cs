public partial class GachaDetailInfo
{
	/// <summary>
	/// The sale status path of this gacha for GachaWindowManager.GetGachaSaleStatus: box gachas keep
	/// their stock under "box" (as the lineup window asks for them); the others use the base path.
	/// </summary>
	public string gacha_status_path
	{
		get { return box_flg ? "box" : string.Empty; }
	}
}
