using System;

namespace IteratorTasks
{
	/// <summary>Thrown when a task is cancelled without a reason of its own.</summary>
	public class TaskCanceledException : Exception
	{
		public TaskCanceledException()
			: base("The task was cancelled.")
		{
		}
	}
}
