/*
 * A component that carries crystal item data and a bar kind, which Awake sets to CrystalItem.
 */
using System;
using UnityEngine;

public class CrystalItemInfoBar : MonoBehaviour
{
	public CrystalCaseManager.CrystalItemInfo CrystalItemInfo { get; set; }

	public CrystalItemInfoBar.BarType Type { get; set; }

	private void Awake()
	{
		this.Type = CrystalItemInfoBar.BarType.CrystalItem;
	}

	public enum BarType
	{
		CrystalItem,
		Expand
	}
}
