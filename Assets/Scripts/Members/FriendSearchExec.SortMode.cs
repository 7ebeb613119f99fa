public partial class FriendSearchExec
{
	/// <summary>The search list's sort orders (Category), as set up from the friend menu; NUM counts them.</summary>
	public enum Mode
	{
		NONE,
		NAME = NONE,
		DESCEND,
		ASCEND,
		JOB,
		NUM,
	}

	/// <summary>The sort order each search list opens with, kept across the windows.</summary>
	private static readonly Category[] s_ModeCategory = new Category[(int)Mode.NUM];

	/// <summary>Puts the sort order of a mode back to its first state (the mode's own order).</summary>
	public static void SetupState(Mode mode)
	{
		s_ModeCategory[(int)mode] = (Category)(int)mode;
	}
}
