/// <summary>Blocks the UI while a network exchange runs: the connect dialog covers the screen.</summary>
public static class NetworkBlockWindow
{
	static bool blocking;

	/// <summary>Starts the block (the dialog is shown once however often this is called).</summary>
	public static void StartBlock(bool block)
	{
		if (!block || blocking)
		{
			return;
		}
		blocking = true;
		CommonUtilBase.CreateConnectDialog();
	}

	public static void FinishBlock()
	{
		if (!blocking)
		{
			return;
		}
		blocking = false;
		CommonUtilBase.DeleteConnectDialog();
	}
}
