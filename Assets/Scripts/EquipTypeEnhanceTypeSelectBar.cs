/*
 * Attaches a type-enhance element to a bar object; null marks the no-change bar.
 */
using UnityEngine;

public class EquipTypeEnhanceTypeSelectBar : MonoBehaviour
{
	public ItemTypeEnhanceElement ItemTypeEnhanceElement { get; set; }
}
