/*
 * Shows the string table's no-possession text in the name label when the bar wakes.
 */
using UnityEngine;

public class AvatarRecycle2NotExitBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_name_label;

	private void Awake()
	{
		m_name_label.text = StringTable.GetStringTable( StringTable.TableData.eGROW_MATERIAL_NO_POSSESSION );//－

	}
}
