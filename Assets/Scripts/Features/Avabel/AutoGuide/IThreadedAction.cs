namespace Avabel.AutoGuide.ActionNode
{
	/// <summary>
	/// An action node that, while it has not finished, hands control to a node of its own.
	/// </summary>
	public interface IThreadedAction
	{
		bool IsThreaded { get; set; }
		IActionNode ThreadedNode { get; set; }
	}
}
