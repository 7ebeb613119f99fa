using UnityEngine;

/// <summary>
/// Put on a collider by its panel (UiPanelControl.Awake and the bar helpers). NGUI sends its input
/// messages to the object under the pointer; each is handed to the panel as the matching OnChildX
/// with this object as the component.
/// </summary>
public class UiComponentControl : MonoBehaviour
{
	public UiPanelControl panelControll;

	/// <summary>An object hands its input to one panel: a window wiring its own button replaces what its base put there.</summary>
	void Awake()
	{
		foreach (UiComponentControl other in GetComponents<UiComponentControl>())
		{
			if (other != this)
			{
				Destroy(other);
			}
		}
	}

	void OnClick()
	{
		if (panelControll != null)
		{
			panelControll.OnChildClick(gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (panelControll != null)
		{
			panelControll.OnChildPress(gameObject, isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (panelControll != null)
		{
			panelControll.OnChildDrag(gameObject, delta);
		}
	}

	void OnDrop(GameObject go)
	{
		if (panelControll != null)
		{
			panelControll.OnChildDrop(gameObject, go);
		}
	}

	void OnHover(bool isOver)
	{
		if (panelControll != null)
		{
			panelControll.OnChildHover(gameObject, isOver);
		}
	}

	void OnInput(string text)
	{
		if (panelControll != null)
		{
			panelControll.OnChildInput(gameObject, text);
		}
	}

	void OnScroll(float delta)
	{
		if (panelControll != null)
		{
			panelControll.OnChildScroll(gameObject, delta);
		}
	}

	void OnSelect(bool selected)
	{
		if (panelControll != null)
		{
			panelControll.OnChildSelect(gameObject, selected);
		}
	}

	void OnSubmit()
	{
		if (panelControll != null)
		{
			panelControll.OnChildSubmit(gameObject);
		}
	}
}
