/// <summary>
/// Damage multipliers between attack and defence elements: elementdamages[attack].multipliers[defence],
/// a row of the table an attack element (in element order).
/// </summary>
public class ElementData : MasterTable<ElementData, ElementData.ElementDamage>
{
	public class ElementDamage
	{
		public float[] multipliers = new float[0];
	}

	public ElementDamage[] elementdamages
	{
		get { return elements; }
	}
}
