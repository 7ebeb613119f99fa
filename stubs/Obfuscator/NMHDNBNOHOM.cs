// Stands in for an obfuscated table of hidden sprite names (class and members named by their hash).
// Nothing is decoded: each member gives back its own name.
public static class NMHDNBNOHOM
{
	public static readonly string MLELMMCGMAP = "MLELMMCGMAP";
}
