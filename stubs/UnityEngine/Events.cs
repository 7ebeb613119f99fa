// Stands in for the Unity engine's UnityEngine.Events: UnityAction delegates and UnityEvent lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>
		/// Holds only listeners added in code; Unity's events also call persistent listeners set in
		/// the Inspector, which this stub has none of.
		/// </summary>
		[NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);

		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray())
			{
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => listeners.Remove(call);

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				((UnityAction<T0, T1>)d)(arg0, arg1);
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => listeners.Remove(call);

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
			}
		}
	}
}
