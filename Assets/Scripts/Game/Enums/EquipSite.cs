/// <summary>Equipment slot of a character.</summary>
public enum EquipSite
{
	WEAPON = 0,
	Head = 1,
	HEAD = Head,
	Body = 2,
	BODY = Body,
	ARMER_UPPER = 3,
	ArmL = 4,
	ArmR = 5,
	HAND = 6,
	FOOT = 7,
	Accessory = 8,
	ACCESSORY = Accessory,
	ACCS = Accessory,
	COUNT = 9,
}
