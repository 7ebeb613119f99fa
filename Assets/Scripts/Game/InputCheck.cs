using System.Text;
using UnityEngine;

/// <summary>
/// Text input of the NGUI windows that drops characters the UI font cannot show (surrogate
/// pairs such as emoji, and control characters other than a line break) from what is typed,
/// with a placeholder shown while it is empty.
/// </summary>
public class InputCheck : UIInput
{
	/// <summary>Text shown while nothing has been typed.</summary>
	public string m_placeholderText
	{
		get { return defaultText; }
		set { defaultText = value; }
	}

	void LateUpdate()
	{
		string current = text;
		if (!HasInvalidChar(current))
		{
			return;
		}
		StringBuilder filtered = new StringBuilder(current.Length);
		foreach (char c in current)
		{
			if (!IsInvalidChar(c))
			{
				filtered.Append(c);
			}
		}
		text = filtered.ToString();
	}

	private static bool HasInvalidChar(string value)
	{
		foreach (char c in value)
		{
			if (IsInvalidChar(c))
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsInvalidChar(char c)
	{
		return char.IsSurrogate(c) || (char.IsControl(c) && c != '\n');
	}
}
