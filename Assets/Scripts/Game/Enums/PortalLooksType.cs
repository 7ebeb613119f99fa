/// <summary>How a portal is drawn.</summary>
public enum PortalLooksType
{
	Entrance = 0,
	FIELD = 1,
	Field = FIELD,
}
