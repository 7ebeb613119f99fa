/// <summary>
/// Kind of HP gauge a life bar shows (the monster master's hp_bar_type byte): the default single
/// gauge, a gauge of two layered bars, or a threefold gauge drawn at double size.
/// </summary>
public enum LifeBarHPGaugeType : byte
{
	kDefault = 0,
	kTwofold = 1,
	kThreefoldDouble = 2,
}
