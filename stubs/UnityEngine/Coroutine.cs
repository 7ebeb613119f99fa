// Stands in for the Unity engine's coroutines and yield instructions: a coroutine runs to its first yield
// at once, then resumes from the frame loop (see EngineLoop) when what it yielded is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float resumeAt;
		int lastFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			root = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Step()
		{
			lastFrame = Time.frameCount;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitFor = y;
				if (y is WaitForSeconds w)
				{
					resumeAt = Time.time + w.seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					EngineLoop.endOfFrame.Add(this);
				}
				return;
			}
		}

		public static implicit operator bool(Coroutine c) => c != null;

		internal bool ReadyThisFrame()
		{
			if (done || lastFrame == Time.frameCount || waitFor is WaitForEndOfFrame)
			{
				return false;
			}
			switch (waitFor)
			{
				case WaitForSeconds _:
					return Time.time >= resumeAt;
				case Coroutine c:
					return c.done;
				case AsyncOperation op:
					return op.isDone;
				default:
					return true;
			}
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
			EngineLoop.endOfFrame.Remove(this);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// Waits while keepWaiting is true: the frame loop runs it as a nested enumerator.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return predicate(); }
		}
	}

	// Work that finishes later; the frame loop polls it once a frame until it is done.
	public class AsyncOperation : YieldInstruction
	{
		bool finished;

		public bool isDone
		{
			get { return finished; }
		}

		public virtual float progress
		{
			get { return finished ? 1f : 0f; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		// Returns true once done; subclasses finish their work here.
		internal virtual bool Poll()
		{
			return finished;
		}

		internal void Complete()
		{
			finished = true;
		}
	}
}
