/// <summary>Helpers for monster rows (MonsterData).</summary>
public static class MonsterUtil
{
	/// <summary>
	/// The attack element of a monster as the byte players' atkElementNo uses; the monster row holds
	/// the same element numbering.
	/// </summary>
	public static byte getElementNo(int element_no)
	{
		return (byte)element_no;
	}
}
