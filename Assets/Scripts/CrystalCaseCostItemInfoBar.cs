/*
 * Holds the crystal case cost item info set on this bar.
 */
using UnityEngine;

public class CrystalCaseCostItemInfoBar : MonoBehaviour{

	public CrystalCaseManager.CostItemInfo CostItemInfo { get; set; }
}
