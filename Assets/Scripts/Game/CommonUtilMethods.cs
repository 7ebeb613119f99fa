/// <summary>
/// Helpers the server call results use to tell the player what they brought.
/// </summary>
public class CommonUtilMethods
{
	private static readonly CommonUtilMethods instance = new CommonUtilMethods();

	public static CommonUtilMethods accessCaheUtilTmpParam
	{
		get { return instance; }
	}

	/// <summary>Tells the player that materials were got (material: how many); nothing when none were.</summary>
	public void HintPopupGetMessageStart(int material)
	{
		if (material > 0)
		{
			GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.eGET_ITEM), true);
		}
	}
}
