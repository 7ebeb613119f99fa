/*
 * Element case item bar that carries cost item info and a bar type. Awake sets the type to
 * ElementItem, and DisableSelect darkens the bar and shows a cyan reason in its center.
 */
using System;
using UnityEngine;

public class ElementItemBar : ItemBarBase
{
	public ElementCaseManager.CostItemInfo CostItemInfo { get; set; }

	public ElementItemBar.BarType Type { get; set; }

	protected override void Awake()
	{
		base.Awake();
		this.Type = ElementItemBar.BarType.ElementItem;
	}

	public void DisableSelect(string reason)
	{
		base.ChangeDark();
		this.centerLabel.enabled = true;
		this.centerLabel.text = reason;
		this.centerLabel.color = Color.cyan;
	}

	[SerializeField]
	private UILabel centerLabel;

	public enum BarType
	{
		ElementItem,
		Expand
	}
}
