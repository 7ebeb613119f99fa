public partial class YesNoWindow
{
	/// <summary>The button chosen in a yes/no window.</summary>
	public enum YES_NO
	{
		YES,
		NO,
	}
}
