/// <summary>
/// Inventory an item is held in. The bag (normal inventory) and the garage (warehouse) are
/// spelled several ways by the callers; those spellings share one value.
/// </summary>
public enum InventoryType
{
	Bag = 0,
	BAG = Bag,
	kBag = Bag,
	Inventory = Bag,
	INVENTORY = Bag,
	inventory = Bag,
	Item = Bag,
	ITEM = Bag,
	Normal = Bag,
	NORMAL = Bag,
	eTYPE_PLAYER = Bag,
	More_special = Bag,
	Garage = 1,
	Warehouse = Garage,
	WAREHOUSE = Garage,
	AvatarGarage = 2,
	SUB_BAG = 3,
	TEMPORARY = 4,
	Box = 5,
	MATERIAL = 6,
	SEED = 7,
	EVOLUTION = 8,
	Quest = 9,
	ElementCase = 10,
	RELIC_ITEM = 11,
	SACRED = 12,
	KIZUNA = 13,
	MAGIC = 14,
	EQUIP = 15,
}
