public partial class TotalPointRankingController
{
	/// <summary>
	/// True while the player is still on the ranking room's field: no return to the field entered
	/// before it (ExitExec) has taken the player back yet.
	/// </summary>
	private bool isExit
	{
		get { return NetManager.inst.channelFieldNo != NetManager.inst.LastEnteredFieldNo; }
	}
}
