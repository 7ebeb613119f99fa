/// <summary>Damage multipliers between attack and defence elements: elementdamages[attack].multipliers[defence].</summary>
public class ElementData
{
	public class ElementDamage
	{
		public float[] multipliers = new float[0];
	}

	public ElementDamage[] elementdamages = new ElementDamage[0];
}
