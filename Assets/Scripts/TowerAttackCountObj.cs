/*
 * Builds an NGUI counter display from one existing count label plus two cloned labels, and exposes
 * their texts through properties. Awake must run before any setter, because it is the only place
 * the label fields are assigned. The red and blue labels stay hidden until their text is first
 * set.
 */
using UnityEngine;

public class TowerAttackCountObj : MonoBehaviour
{
	private UILabel m_CountLabel;

	private UILabel m_RedLabel;

	private UILabel m_BlueLabel;

	public string CountLabel
	{
		get
		{
			return m_CountLabel.text;
		}
		set
		{
			m_CountLabel.text = value;
		}
	}

	/// <summary>
	/// Setting the text also re-enables the label, which Awake leaves disabled. There is no getter.
	/// </summary>
	public string RedLabel
	{
		set
		{
			m_RedLabel.text = value;
			m_RedLabel.enabled = true;
		}
	}

	public string BlueLabel
	{
		set
		{
			m_BlueLabel.text = value;
			m_BlueLabel.enabled = true;
		}
	}

	private void Awake()
	{
		gameObject.AddComponent<UIPanel>();
		m_CountLabel = gameObject.transform.Find(Module.gwp<string>(129811504u)).GetComponent<UILabel>();
		m_CountLabel.pivot = UIWidget.Pivot.Center;
		// The clone is a copy of the count label, so it inherits that label's settings until the
		// lines below override them.
		m_RedLabel = NGUITools.AddChild(gameObject, m_CountLabel.gameObject).GetComponent<UILabel>();
		m_RedLabel.name = Module.gwm<string>(4173179297u);
		m_RedLabel.pivot = UIWidget.Pivot.Center;
		// The red label sits 30 units below centre and the blue one 60, both shifted 90 to the
		// right.
		m_RedLabel.transform.localPosition = new Vector3(90f, -30f, -1f);
		m_RedLabel.transform.localScale = new Vector3(21f, 21f, 1f);
		m_RedLabel.effectStyle = UILabel.Effect.None;
		m_RedLabel.color = Color.black;
		m_RedLabel.lineWidth = 160;
		m_RedLabel.enabled = false;
		m_RedLabel.maxLineCount = 1;
		m_BlueLabel = NGUITools.AddChild(gameObject, m_CountLabel.gameObject).GetComponent<UILabel>();
		m_BlueLabel.name = Module.gwo<string>(2868707106u);
		m_BlueLabel.pivot = UIWidget.Pivot.Center;
		m_BlueLabel.transform.localPosition = new Vector3(90f, -60f, -1f);
		m_BlueLabel.transform.localScale = new Vector3(21f, 21f, 1f);
		m_BlueLabel.effectStyle = UILabel.Effect.None;
		m_BlueLabel.color = Color.black;
		m_BlueLabel.lineWidth = 160;
		m_BlueLabel.enabled = false;
		m_BlueLabel.maxLineCount = 1;
	}
}
