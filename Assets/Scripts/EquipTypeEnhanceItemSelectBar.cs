/*
 * Component that only stores the equipment part this bar represents.
 */
using UnityEngine;

public class EquipTypeEnhanceItemSelectBar :  MonoBehaviour
{
	public EquipListResponsePacket.EquipParts EquipParts { get; set; }
}
