// Stands in for an obfuscated table of hidden button names (members named by their hash). Nothing is
// decoded: each member gives back its own name.
public static class CommonBtnName
{
	public static readonly string _2p3wvb9pzz8n = "_2p3wvb9pzz8n";
	public static readonly string _2nk64zdd9td8 = "_2nk64zdd9td8";
}
