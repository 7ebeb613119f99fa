/// <summary>
/// Restores the player's saved shop state when it belongs to older data: the gacha picture
/// revision kept for it is dropped and the current data hash path is recorded.
/// </summary>
public class PlayerInformationBackup
{
	private static PlayerInformationBackup instance;

	public static PlayerInformationBackup Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new PlayerInformationBackup();
			}
			return instance;
		}
	}

	public void StartRestore()
	{
		PlayerPrefUtility.SetString(PlayerPrefUtility.Key.LAST_GACHA_REVISION, string.Empty);
		PlayerPrefUtility.SetString(PlayerPrefUtility.Key.IMAGE_UPDATE_BEFORE_OPEN_STR, PlayerData.currentDataHashPath ?? string.Empty);
	}
}
