public partial class TutorialFlowManager
{
	/// <summary>Points of the tutorial flow that windows report (their numbers are tutorial numbers for Call).</summary>
	public enum TutorialTaskProgress
	{
		STATUSUP_CLOSE = 10,
	}
}
