public partial class FieldPlayerController
{
	/// <summary>Backs IsBoarding: the character rides an installation weapon.</summary>
	private bool isBoarding;

	/// <summary>The other spelling callers use for condition_manager (one manager either way).</summary>
	protected FieldPlayerConditionManager m_condition_manager
	{
		get { return condition_manager; }
		set { condition_manager = value; }
	}
}
