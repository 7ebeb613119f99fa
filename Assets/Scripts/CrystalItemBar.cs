/*
 * An item bar holding a cost entry that can be darkened and show a cyan reason label.
 */
using UnityEngine;

public class CrystalItemBar : ItemBarBase
{
	public CrystalCaseManager.CostItemInfo CostItemInfo { get; set; }

	public void DisableSelect(string reason)
	{
		base.ChangeDark();
		this.centerLabel.enabled = true;
		this.centerLabel.text = reason;
		this.centerLabel.color = Color.cyan;
	}

	[SerializeField]
	private UILabel centerLabel;
}
