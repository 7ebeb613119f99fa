/// <summary>The window that takes the player to report a campaign quest.</summary>
public static class MapReportWindow
{
	/// <summary>Text of the button that opens the report move for the campaign (uniqueID: RoutineCampaignElement.UniqueID).</summary>
	public static string GetTransitionMenuLabel(int uniqueID)
	{
		return StringTable.GetText(StringTable.TableData.REPORT_TRANSFER_TITLE);
	}
}
