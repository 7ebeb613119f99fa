/*
 * Shows or hides a bar's index label and shifts the bar's own transform sideways to match, so the
 * bar's name is indented only while the index is visible.
 */
using UnityEngine;

public class BarNameIndent : MonoBehaviour
{
	[SerializeField]
	private float m_indent_space;

	[SerializeField]
	private UILabel m_index_label;

	public void SetIndentEnabled(bool is_enabled)
	{
		SetActive(GetGameObject(m_index_label), is_enabled);
		// This moves this component's own transform, not the label. Enabled sets local x to
		// m_indent_space and disabled sets it to 0, so repeated toggling never adds up an offset.
		SetLocalPosX(GetTransform(this), (!is_enabled) ? 0f : m_indent_space);
	}

	public void SetIndexText(int index)
	{
		SetLabelText(m_index_label, index.ToString());
	}

	internal static GameObject GetGameObject(Component a)
	{
		return a.gameObject;
	}

	internal static void SetActive(GameObject a, bool b)
	{
		a.SetActive(b);
	}

	internal static Transform GetTransform(Component a)
	{
		return a.transform;
	}

	internal static void SetLocalPosX(Transform a, float b)
	{
		a.SetLocalPosX(b);
	}

	internal static void SetLabelText(UILabel a, string b)
	{
		a.text = b;
	}
}
