/// <summary>Random option of an equipment item.</summary>
public enum EquipItemOption
{
	AttackBaseDownAtk = 0,
	AttackBaseDownMatk = 1,
	DeffenceBaseDownDef = 2,
	DeffenceBaseDownMdef = 3,
}
