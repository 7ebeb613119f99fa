/*
 * Lifecycle callbacks of one auto guide step, chained to the next through NextNode.
 */
using Avabel.AutoGuide;

namespace Avabel.AutoGuide.ActionNode
{
	public interface IActionNode
	{
		bool IsFinish { get; }
		IActionNode NextNode { get; set; }
		void OnFinally();
		void OnFinish();
		void OnStart();
		void OnUpdate();
	}
}
