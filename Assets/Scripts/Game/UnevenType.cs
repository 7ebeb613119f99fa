/// <summary>Weapon damage-reduction type of an item (its uneven_reduce): the value CommonApi.ChangeUnevenTypeStart sends.</summary>
public enum UnevenType
{
	NONE,
	PHYSICAL,
	MAGICAL,
}
