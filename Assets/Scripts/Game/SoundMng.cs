/// <summary>
/// The sound settings start-up touches once the language pack is unpacked: the player's saved volumes are
/// put back over the sound manager's (SoundConfig.Load reads them and raises the music change).
/// </summary>
public class SoundMng
{
	public static readonly SoundMng Instance = new SoundMng();

	public void overWritePlayerVolume()
	{
		if (SoundManager.inst != null)
		{
			SoundManager.inst.soundConfig.Load();
		}
	}
}
