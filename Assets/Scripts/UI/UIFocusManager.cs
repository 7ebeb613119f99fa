using System.Collections.Generic;

/// <summary>
/// Which UIFocusableComponent the pad drives: the last one that asked and is still alive, enabled
/// and active. Removing it hands the pad back to the one below.
/// </summary>
public static class UIFocusManager
{
	static readonly List<UIFocusableComponent> stack = new List<UIFocusableComponent>();

	public static UIFocusableComponent NowFocusComponent
	{
		get
		{
			stack.RemoveAll(c => c == null);
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				if (stack[i].enabled && stack[i].gameObject.activeInHierarchy)
				{
					return stack[i];
				}
			}
			return null;
		}
	}

	public static void RequestFocus(UIFocusableComponent com)
	{
		stack.Remove(com);
		stack.Add(com);
	}

	/// <summary>Same as RequestFocus.</summary>
	public static void Add(UIFocusableComponent com)
	{
		RequestFocus(com);
	}

	public static void RemoveFocus(UIFocusableComponent com)
	{
		stack.Remove(com);
	}
}
