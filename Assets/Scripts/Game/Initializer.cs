/// <summary>Names of the objects made at run time to hold a controller.</summary>
public static class Initializer
{
	private const string INIT_NAME = "Initializer";

	/// <summary>The name a controller's holder object is given.</summary>
	public static string GetInitName()
	{
		return INIT_NAME;
	}
}
