/// <summary>A condition for using a guild style: style style_no at level style_lv or above.</summary>
public struct StyleUnlockInfo
{
	public int style_no;
	public int style_lv;
}
