using UnityEngine;

/// <summary>
/// Shows a button as usable or not: its widgets in their own colours, or greyed out. The button
/// itself stays clickable; callers decide what a click does.
/// </summary>
public class UiButtonColorChanger : MonoBehaviour
{
	[SerializeField]
	private Color m_NormalColor = Color.white;

	[SerializeField]
	private Color m_DisableColor = Color.gray;

	public void SetNormal()
	{
		SetColor(m_NormalColor);
	}

	public void SetDisable()
	{
		SetColor(m_DisableColor);
	}

	private void SetColor(Color color)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}
}
