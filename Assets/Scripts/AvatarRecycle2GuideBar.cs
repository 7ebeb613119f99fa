/*
 * Unity component whose label shows a string-table entry on Awake; a write-only property can
 * replace that text later.
 */
using UnityEngine;

public class AvatarRecycle2GuideBar : MonoBehaviour
{
	public AvatarRecycle2GuideBar()
	{
	}

	/// <summary>
	/// Text assigned here before Awake runs is overwritten, because Awake resets the label to the
	/// table string.
	/// </summary>
	public string name_label_text
	{
		set
		{
			this.m_name_label.text = value;
		}
	}

	private void Awake()
	{
		this.m_name_label.text = StringTable.GetStringTable(StringTable.TableData.I_XIUXIE_KXBI_TUPU_GUI_CNIJI);
	}

	[SerializeField]
	private UILabel m_name_label;
}
