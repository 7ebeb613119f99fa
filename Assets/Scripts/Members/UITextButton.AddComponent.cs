using UnityEngine;

public partial class UITextButton
{
	/// <summary>Adds a component to the button's object.</summary>
	public T AddComponent<T>() where T : Component
	{
		return gameObject.AddComponent<T>();
	}
}
