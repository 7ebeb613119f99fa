/*
 * Stores an ElementCaseManager cost item info on this bar's object.
 */
using UnityEngine;

public class ElementCaseCostItemInfoBar : MonoBehaviour
{
	public ElementCaseManager.CostItemInfo CostItemInfo
	{
		get;
		set;
	}
}
