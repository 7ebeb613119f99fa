/*
 * Holds an element item info and a bar type, which Awake sets to ElementItem before any caller
 * changes it.
 */
using System;
using UnityEngine;

public class ElementItemInfoBar : MonoBehaviour
{
	public ElementCaseManager.ElementItemInfo ElementItemInfo { get; set; }

	public ElementItemInfoBar.BarType Type { get; set; }

	private void Awake()
	{
		this.Type = ElementItemInfoBar.BarType.ElementItem;
	}

	public enum BarType
	{
		ElementItem,
		Expand
	}
}
