/// <summary>
/// Texts of the warehouse windows by the keys of WarehouseWindowManager.m_TextDict, as the withdraw
/// count window (WarehouseDrawerCountWindow) names them; like the deposit count window it labels
/// itself with its title, count, cancel and OK texts.
/// </summary>
public static class WarehouseWindowMain
{
	public enum TEXT_DATA
	{
		NUM = (int)WarehouseWindowManager.TEXT_KEY.DRC_TITLE,
		NUM_DOWN = (int)WarehouseWindowManager.TEXT_KEY.DRC_COUNT,
		LOCK = (int)WarehouseWindowManager.TEXT_KEY.CANCEL,
		OK = (int)WarehouseWindowManager.TEXT_KEY.DRC_OK,
	}
}
