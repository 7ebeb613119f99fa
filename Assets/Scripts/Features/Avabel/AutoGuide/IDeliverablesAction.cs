namespace Avabel.AutoGuide.ActionNode
{
	/// <summary>
	/// An action node that receives a value from the node before it (a target, a position, a set of ids...).
	/// </summary>
	public interface IDeliverablesAction<T> : IActionNode
	{
		void SendParameter(T parameter);
		T GetParameter();
	}
}
