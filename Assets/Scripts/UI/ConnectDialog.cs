/// <summary>Where the plain OK dialog of the connect windows is found (the same dialog the report window opens).</summary>
public static class ConnectDialog
{
	public const string RELEATIVE_PATH = "API_CONNECT";
	public const string DIALOG_PREFAB = "Dlg_OK";
}
