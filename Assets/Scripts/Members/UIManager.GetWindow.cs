using UnityEngine;

public partial class UIManager
{
	/// <summary>The open window of the given kind (id names it, T is its component); null when none is open.</summary>
	public T GetWindow<T>(WINDOW_ID id) where T : Component
	{
		return Object.FindObjectOfType<T>();
	}
}
