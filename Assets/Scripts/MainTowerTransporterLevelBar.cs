/*
 * Shows one transport level as a selectable row: SetTransportLevelInfo fills the name and price
 * labels, and IsSelected swaps m_Back's sprite and tint, using the colour Awake stores.
 */
using UnityEngine;

public class MainTowerTransporterLevelBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_PriceLabel;

	[SerializeField]
	private GameObject m_Back;

	private Color32 m_SelectColor;

	private bool isSelected;

	private MainTowerTransportElement transportLevelInfo;

	public bool IsSelected
	{
		get
		{
			return isSelected;
		}
		set
		{
			isSelected = value;
			UISlicedSprite component = m_Back.GetComponent<UISlicedSprite>();
			// Setting this before Awake runs applies a default all-zero colour instead of the
			// selection tint.
			if (value)
			{
				component.spriteName = "base_star_box_s";
				component.color = m_SelectColor;
			}
			else
			{
				component.spriteName = "base_transbox_box_s";
				component.color = Color.white;
			}
		}
	}

	public MainTowerTransportElement TransportLevelInfo => transportLevelInfo;

	public void SetTransportLevelInfo(MainTowerTransportElement element, bool isHomeField = false)
	{
		transportLevelInfo = element;
		string nameText;
		nameText = transportLevelInfo.name;
		if (isHomeField)
		{
			nameText = StringTable.GetStringTable(StringTable.TableData.STR_HOME_FIELD) + nameText;
		}
		m_NameLabel.text = nameText;
		// For example, a price of 300 displays as "300M".
		m_PriceLabel.text = transportLevelInfo.price + "M";
	}

	public void SetPriceLabelEnable(bool isEnable)
	{
		m_PriceLabel.enabled = isEnable;
	}

	private void Awake()
	{
		// Green, with an alpha of 80 out of 255, so the tint is partly transparent.
		m_SelectColor = new Color32(84, byte.MaxValue, 0, 80);
	}
}
