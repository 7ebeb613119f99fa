/// <summary>The avatar symbols (defs/glo/db/glo_AvatarSymbolData.dat), by id; AvatarDisplay sets itself up from them.</summary>
public class AvatarSymbolData : MasterTable<AvatarSymbolData, AvatarSymbolElement>
{
}

public class AvatarSymbolElement
{
	public int id;
	public string name;
}
