namespace GachaDirection
{
	/// <summary>
	/// Kind of a shop gacha for its direction: a normal draw, a box gacha (limited stock), a pack
	/// gacha (one picture, sold for a period), or a draw paid with gems.
	/// </summary>
	public enum GachaType
	{
		Normal,
		BoxGacha,
		PackGacha,
		UseGemSpin,
	}
}
