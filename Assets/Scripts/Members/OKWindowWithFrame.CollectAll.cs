/// <summary>
/// Whether this window reports a "collect all" analysis; CollectBookMenuManager then skips the reward
/// for a completed analysis. Off unless set.
/// </summary>
public partial class OKWindowWithFrame
{
	public bool isCollectAll { get; set; }
}
