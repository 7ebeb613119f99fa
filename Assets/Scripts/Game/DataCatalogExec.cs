/// <summary>
/// Lookups in the master data catalogs.
/// </summary>
public static class DataCatalogExec
{
	/// <summary>The entrance of a field by its number; null when the field has no such entrance.</summary>
	public static FieldEntranceElement LinqFieldEntrance(FieldEntranceData data, int fieldNo, int entranceNo)
	{
		return (data != null) ? data.find(fieldNo, entranceNo) : null;
	}
}
