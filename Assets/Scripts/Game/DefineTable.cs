/// <summary>Const data keys read by the equipment screens.</summary>
public static class DefineTable
{
	/// <summary>Whether the equipment tutorial (the recommended equipment button) is on.</summary>
	public const string TUTORIAL = "TUTORIAL";
}
